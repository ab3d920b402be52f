/*
 * Keeps display text for a current-forecast widget in sync with shared weather and preference
 * stores. The constructor resolves the stores through ApplicationHelper, copies their present
 * values, subscribes to later changes, then runs Update once. Changes to the temperature unit,
 * current condition or hourly forecast re-run Update, while alert and validity changes only set
 * their flags. Update finds the hourly point for the current location hour and derives the
 * current, high, low, feels-like, yesterday and dew-point texts plus a shortened condition
 * description. Each public property setter passes its new value through NotifyOfChange.
 */
using System;
using System.Linq;
using Prisarex.Extensions.MVVM.V2.Extensions;
using Prisarex.Extensions.MVVM.V2.Models;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Models.Implementation.Condition;
using Prisarex.Weather.Models.Implementation.WeatherForecast;
using Prisarex.Weather.Services;
using Prisarex.Weather.Stores;

namespace Prisarex.Weather.Widgets.CurrentForecast
{
	public class CurrentForecastWidgetViewModel : ModelBase
	{
		private readonly WeatherDataStore _weatherDataStore;
		private readonly PreferencesStore _preferencesStore;
		private readonly StatusStore _statusStore;

		/// <summary>
		/// Assigned directly rather than through a property, so replacing it raises no notification
		/// of its own. Update reads it on every run.
		/// </summary>
		internal HourlyForecastPoint[] HourlyForecast;
		/// <summary>
		/// Null when no hourly point matches the same hour one day earlier. Only reassigned on runs
		/// of Update that get past the high and low step.
		/// </summary>
		internal HourlyForecastPoint YesterdayAtCurrentPoint;

		private CurrentCondition _currentCondition;
		private Models.Implementation.TemperatureUnits? _temperatureUnit;
		private double _currentTemperatureComparison;
		private double _yesterdayTemperatureComparison;
		private string _currentTemperatureText;
		private string _currentForecastValue;
		private string _highTempText;
		private string _lowTempText;
		private string _feelsLikeText;
		private string _yesterdayText;
		private string _dewPointText;
		private bool _hasWeatherAlerts;
		private bool _isDataAvailable;

		public CurrentCondition CurrentCondition
		{
			get
			{
				return _currentCondition;
			}
			set
			{
				NotifyOfChange<CurrentCondition>(value, ref _currentCondition, null, "CurrentCondition");
			}
		}

		public Models.Implementation.TemperatureUnits? TemperatureUnit
		{
			get
			{
				return _temperatureUnit;
			}
			set
			{
				NotifyOfChange<Models.Implementation.TemperatureUnits?>(value, ref _temperatureUnit, null, "TemperatureUnit");
			}
		}

		public double CurrentTemperatureComparison
		{
			get
			{
				return _currentTemperatureComparison;
			}
			set
			{
				NotifyOfChange<double>(value, ref _currentTemperatureComparison, null, "CurrentTemperatureComparison");
			}
		}

		public double YesterdayTemperatureComparison
		{
			get
			{
				return _yesterdayTemperatureComparison;
			}
			set
			{
				NotifyOfChange<double>(value, ref _yesterdayTemperatureComparison, null, "YesterdayTemperatureComparison");
			}
		}

		public string CurrentTemperatureText
		{
			get
			{
				return _currentTemperatureText;
			}
			set
			{
				NotifyOfChange<string>(value, ref _currentTemperatureText, null, "CurrentTemperatureText");
			}
		}

		public string CurrentForecastValue
		{
			get
			{
				return _currentForecastValue;
			}
			set
			{
				NotifyOfChange<string>(value, ref _currentForecastValue, null, "CurrentForecastValue");
			}
		}

		public string HighTempText
		{
			get
			{
				return _highTempText;
			}
			set
			{
				NotifyOfChange<string>(value, ref _highTempText, null, "HighTempText");
			}
		}

		public string LowTempText
		{
			get
			{
				return _lowTempText;
			}
			set
			{
				NotifyOfChange<string>(value, ref _lowTempText, null, "LowTempText");
			}
		}

		public string FeelsLikeText
		{
			get
			{
				return _feelsLikeText;
			}
			set
			{
				NotifyOfChange<string>(value, ref _feelsLikeText, null, "FeelsLikeText");
			}
		}

		public string YesterdayText
		{
			get
			{
				return _yesterdayText;
			}
			set
			{
				NotifyOfChange<string>(value, ref _yesterdayText, null, "YesterdayText");
			}
		}

		public string DewPointText
		{
			get
			{
				return _dewPointText;
			}
			set
			{
				NotifyOfChange<string>(value, ref _dewPointText, null, "DewPointText");
			}
		}

		public bool HasWeatherAlerts
		{
			get
			{
				return _hasWeatherAlerts;
			}
			set
			{
				NotifyOfChange<bool>(value, ref _hasWeatherAlerts, null, "HasWeatherAlerts");
			}
		}

		public bool IsDataAvailable
		{
			get
			{
				return _isDataAvailable;
			}
			set
			{
				NotifyOfChange<bool>(value, ref _isDataAvailable, null, "IsDataAvailable");
			}
		}

		public CurrentForecastWidgetViewModel()
		{
			_weatherDataStore = ApplicationHelper.GetService<WeatherDataStore>();
			_preferencesStore = ApplicationHelper.GetService<PreferencesStore>();
			_statusStore = ApplicationHelper.GetService<StatusStore>();

			CurrentCondition = _weatherDataStore.CurrentCondition;
			HourlyForecast = _weatherDataStore.HourlyForecast;
			TemperatureUnit = _preferencesStore.SelectedTemperatureUnit;

			IsDataAvailable = _weatherDataStore.IsCurrentForecastValid;
			HasWeatherAlerts = _weatherDataStore.HasWeatherAlerts;

			// Update runs after the initial values are copied, so the texts reflect the store
			// state at construction.
			SetSubscriptions();
			Update();
		}

		private void SetSubscriptions()
		{
			_preferencesStore.Subscribe(x => x.SelectedTemperatureUnit, value =>
			{
				TemperatureUnit = value;
				Update();
			});

			_weatherDataStore.Subscribe(x => x.CurrentCondition, value =>
			{
				CurrentCondition = value;
				Update();
			});

			_weatherDataStore.Subscribe(x => x.HourlyForecast, value =>
			{
				HourlyForecast = value;
				Update();
			});

			// Alert and validity changes do not call Update because Update reads neither flag.
			_weatherDataStore.Subscribe(x => x.HasWeatherAlerts, value => HasWeatherAlerts = value);

			_weatherDataStore.Subscribe(x => x.IsCurrentForecastValid, value =>
			{
				IsDataAvailable = value;
			});
		}

		public void Update()
		{
			// An early return leaves every text from the previous run in place.
			if (HourlyForecast == null || HourlyForecast.Length == 0 || CurrentCondition == null)
			{
				return;
			}

			// A point matches when its date is today and its hour equals the current hour. For
			// example, at 14:37 location time, a point dated today at 14:00 matches.
			var now = TimeService.Instance.LocationNow;
			var today = now.Date;

			var currentPoint = HourlyForecast
				.FirstOrDefault(x => x.DateObject.HasValue &&
									 x.DateObject.Value.Date == today &&
									 x.DateObject.Value.Hour == now.Hour);

			// With no point for this hour, nothing is updated.
			if (currentPoint == null)
			{
				return;
			}

			CurrentTemperatureText = ConversionHelper.FormatTemperature(currentPoint.Temperature, TemperatureUnit,
				useMinMaxFormat: false);
			// A null temperature gives a comparison value of 0.
			CurrentTemperatureComparison = currentPoint.Temperature.GetValueOrDefault();

			// Matches points on the day of the month alone. Null temperatures stay in the array.
			var todayPoints = HourlyForecast
				.Where(a => a.DateObject.HasValue && a.DateObject.Value.Day == today.Day)
				.Select(b => b.Temperature)
				.ToArray();

			// Max and Min over nullable doubles skip nulls, so a non-null first element means high
			// and low both have values. For example, [12.5, null, 18.0] gives a high of 18.0 and a
			// low of 12.5.
			if (todayPoints.Length == 0 || todayPoints[0] == null)
			{
				return;
			}

			var high = todayPoints.Max();
			HighTempText = ConversionHelper.FormatTemperature(high!.Value, TemperatureUnit, useMinMaxFormat: false);

			var low = todayPoints.Min();
			LowTempText = ConversionHelper.FormatTemperature(low!.Value, TemperatureUnit, useMinMaxFormat: false);

			FeelsLikeText = ConversionHelper.FormatTemperature(currentPoint.ApparentTemperature, TemperatureUnit, useMinMaxFormat: false);

			var descriptionText = WmoHelper.GetWeatherCodeDescription(CurrentCondition?.WeatherCode);
			// A blank description is kept as it is. Any other description is cut to its first
			// three words.
			CurrentForecastValue = string.IsNullOrWhiteSpace(descriptionText)
				? descriptionText
				: FormatWeatherCodeValue(descriptionText);

			// Shifts now back one day, truncates it to the hour, and formats it with the invariant
			// culture. Array.Find then compares this exact string against each point's DateValue.
			var yesterdayDate = now.AddDays(-1).ToString("yyyy-MM-ddTHH:00", System.Globalization.CultureInfo.InvariantCulture);
			YesterdayAtCurrentPoint = Array.Find(HourlyForecast, x => x.DateValue == yesterdayDate);

			// When no point matches, YesterdayText and YesterdayTemperatureComparison keep their
			// previous values.
			if (YesterdayAtCurrentPoint != null)
			{
				YesterdayText = ConversionHelper.FormatTemperature(YesterdayAtCurrentPoint.Temperature, TemperatureUnit, useMinMaxFormat: false);
				YesterdayTemperatureComparison = YesterdayAtCurrentPoint.Temperature.GetValueOrDefault();
			}

			// The dew point comes from the first point flagged IsCurrent, not from currentPoint.
			// With no such point, null is passed to FormatTemperature.
			var dewPoint = Array.Find(HourlyForecast, x => x.IsCurrent)?.DewPoint;
			DewPointText = ConversionHelper.FormatTemperature(dewPoint, TemperatureUnit, useMinMaxFormat: false);
		}

		/// <summary>
		/// Splitting with RemoveEmptyEntries also drops runs of extra spaces. For example, "Slight
		/// rain showers later" becomes "Slight rain showers", and a text of three words or fewer is
		/// only re-joined with single spaces.
		/// </summary>
		private static string FormatWeatherCodeValue(string weatherCodeValue)
		{
			var splitWeatherCodeValue = weatherCodeValue.Split(" ", StringSplitOptions.RemoveEmptyEntries);
			return splitWeatherCodeValue.Length > 3
				? string.Join(" ", splitWeatherCodeValue.Take(3))
				: string.Join(" ", splitWeatherCodeValue);
		}
	}
}
