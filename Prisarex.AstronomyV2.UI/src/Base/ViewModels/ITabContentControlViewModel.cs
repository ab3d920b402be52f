namespace Prisarex.AstronomyV2.UI.Controls.Base.ViewModels
{
    /// <summary>
    /// What a tab's view and the TabViewDispatcher drive on any TabContentControlViewModelBase.
    /// </summary>
    public interface ITabContentControlViewModel
    {
        bool IsControlInFocus { get; set; }
        void Start(long refreshInterval);
        void Stop();
    }
}
