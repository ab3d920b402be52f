/*
 * Shows the release notes as a list of controls. It picks the Markdown asset for the selected
 * language, falls back to English, parses the text with the localization service's culture and
 * fills Content with the result. Content is reloaded on construction, on each activation, when the
 * language preference changes and when the localization service reports a culture or indexer
 * change. If no asset exists or loading throws, Content holds a single text block with a localized
 * message instead.
 */
using Prisarex.Extensions.MVVM.V2.Extensions;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Avalonia.Controls;
using Avalonia.Platform;
using Prisarex.Extensions.V2;
using Prisarex.Weather.Services.Localization;
using Prisarex.Weather.Services.Markdown;
using Prisarex.Weather.Stores;
using Prisarex.Weather.ViewModels.Base;

namespace Prisarex.Weather.ViewModels;

public class WhatsNewViewModel : ActivatableViewModelBase
{
    private readonly PreferencesStore _preferences;
    private readonly LocalizationService _localization;

    /// <summary>
    /// The placeholder takes a language code, so "de" resolves to WhatsNew.de.md.
    /// </summary>
    private const string WhatsNewResourcePath = "avares://Prisarex.Weather/Resources/WhatsNew/WhatsNew.{0}.md";
        
    /// <summary>
    /// The same collection instance is cleared and refilled on each load, so anything bound to it
    /// keeps working.
    /// </summary>
    public ObservableCollection<Control> Content { get; } = [];

    public WhatsNewViewModel(PreferencesStore preferencesStore,
        LocalizationService localizationService)
    {
        _preferences = preferencesStore;
        _localization = localizationService;
        LoadContent();
        SetSubscriptions();
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        LoadContent();
    }

    private void SetSubscriptions()
    {
        // Subscribe to the language change event to reload the content
        _preferences.Subscribe(x => x.SelectedLanguage, _ => LoadContent());

        _localization.PropertyChanged += OnLocalizationChanged;
    }

    private void OnLocalizationChanged(object sender, PropertyChangedEventArgs e)
    {
        // "Item[]" is the property name raised for an indexer change, so a change of localized
        // strings also triggers a reload.
        if (e.PropertyName != nameof(LocalizationService.CurrentCulture) && e.PropertyName != "Item[]")
        {
            return;
        }

        LoadContent();
    }

    private void LoadContent()
    {
        try
        {
            // A null selected language or any unlisted value maps to "en". For example, Persian
            // gives "fa" and the path WhatsNew.fa.md.
            var language = _preferences.SelectedLanguage?.Language switch
            {
                Models.Language.Spanish => "es",
                Models.Language.French => "fr",
                Models.Language.German => "de",
                Models.Language.Italian => "it",
                Models.Language.Portuguese => "pt",
                Models.Language.Chinese => "zh",
                Models.Language.Hindi => "hi",
                Models.Language.Arabic => "ar",
                Models.Language.Japanese => "ja",
                Models.Language.Persian => "fa",
                Models.Language.Korean => "ko",
                Models.Language.PigLatin => "pig",
                _ => "en"
            };

            Uri uri = new(string.Format(WhatsNewResourcePath, language));
            
            // Fallback to English if the specific language file doesn't exist
            if (!AssetLoader.Exists(uri))
            {
                uri = new Uri(string.Format(WhatsNewResourcePath, "en"));
            }

            // This is reached only when the English asset is missing as well.
            if (!AssetLoader.Exists(uri))
            {
                Content.Clear();
                Content.Add(new TextBlock { Text = _localization.GetString("WhatsNewContentNotAvailable"), FontSize = 14 });
                return;
            }

            using var stream = AssetLoader.Open(uri);
            using var reader = new StreamReader(stream);
            var markdown = reader.ReadToEnd();

            var document = Services.Markdown.MarkdownRenderer.Parse(markdown, _localization.CurrentCulture);

            // Clearing right before adding makes each load replace the previous controls instead
            // of appending to them.
            Content.Clear();
            document.ToList().Apply(Content.Add);
        }
        catch (Exception ex)
        {
            // Any failure while opening, reading or parsing ends here, and the exception message
            // fills the localized format string.
            Content.Clear();
            var msg = string.Format(_localization.GetString("WhatsNewErrorLoadingContent"), ex.Message);
            Content.Add(new TextBlock { Text = msg, FontSize = 14 });
        }
    }
}
