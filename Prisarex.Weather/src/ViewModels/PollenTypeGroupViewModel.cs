/*
 * Presents one pollen type group: its plants are sorted once by value descending, with ties broken
 * by display name, and its title is looked up in the shared localization service and re-announced
 * when the culture or strings change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Prisarex.Weather.Models.Implementation.Pollen;
using Prisarex.Weather.Services.Localization;

namespace Prisarex.Weather.ViewModels;

public class PollenTypeGroupViewModel : INotifyPropertyChanged
{
    private readonly string _titleKey;

    public string Title => LocalizationService.Instance[_titleKey];

    public IReadOnlyList<PollenItem> Plants { get; }

    /// <summary>
    /// Plants is fixed at construction, so visibility never changes afterwards.
    /// </summary>
    public bool IsVisible => Plants.Count > 0;

    public event PropertyChangedEventHandler? PropertyChanged;

    public PollenTypeGroupViewModel(
        string titleKey,
        IEnumerable<PollenItem> plants)
    {
        _titleKey = titleKey;

        Plants =
        [
            .. plants
                .OrderByDescending(x => x.Value)
                .ThenBy(x => x.DisplayName)
        ];

        LocalizationService.Instance.PropertyChanged += OnLocalizationChanged;
    }

    private void OnLocalizationChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Item[] is the name raised for indexer changes; other property changes leave the title
        // text unaffected.
        if (e.PropertyName is not ("Item[]" or "CurrentCulture"))
        {
            return;
        }

        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
    }
}
