/*
 * Describes one tab: a localization key for its label, an icon path, visibility and tooltip flags,
 * an optional badge count and lazily created content. Text is looked up on every read and is
 * re-announced whenever the localization singleton reports "Item[]" or "CurrentCulture". The
 * constructor subscribes to that singleton and OnDisposing unsubscribes.
 */
using System;
using System.ComponentModel;
using Avalonia.Media;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

public class TabItemViewModel : ViewModelBase, INotifyPropertyChanged
{
	private readonly Func<Type, ViewModelBase> _viewModelCreator;

	private readonly string _localizationKey;

	public Type ViewModelType { get; }
	
	public string Text => LocalizationService.Instance[_localizationKey];

	public string IconPath { get; }

	public int? BadgeCount { get => field; set => NotifyOfChange(value, ref field); }

	public bool IsEnabled { get; }

	public bool IsVisible { get => field; set => NotifyOfChange(value, ref field); }

	public bool ShowTextToolTips { get => field; set => NotifyOfChange(value, ref field); }

	public bool FillEntireSvg { get; init; } = false;

	/// <summary>
	/// Built on first read by the creator delegate from ViewModelType and then cached; if the
	/// delegate returns null, the next read calls it again.
	/// </summary>
	public ViewModelBase Content => field ?? (field = _viewModelCreator(ViewModelType));

	public TabItemViewModel(string key, Func<Type, ViewModelBase> viewModelCreator, Type viewModelType = null,
		string iconPath = "", bool showTextToolTips = true, bool fillEntireSvg = false, bool isVisible = true, bool isEnabled = true)
	{
		_viewModelCreator = viewModelCreator;
		_localizationKey = key;

		ViewModelType = viewModelType;
		IconPath = iconPath;
		ShowTextToolTips = showTextToolTips;
		FillEntireSvg = fillEntireSvg;
		IsVisible = isVisible;
		IsEnabled = isEnabled;

		// The singleton keeps this item reachable through the handler until OnDisposing removes
		// it.
		LocalizationService.Instance.PropertyChanged += OnLocalizationChanged;
	}

	private void OnLocalizationChanged(object sender, PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
			case "Item[]":
			case "CurrentCulture":
				// The localized strings changed, so update Text
				UpdateProperty(nameof(Text));
				break;
		}
	}

	protected override void OnDisposing()
	{
		LocalizationService.Instance.PropertyChanged -= OnLocalizationChanged;

		base.OnDisposing();
	}
}
