namespace Prisarex.Weather.ViewModels.Base;

/// <summary>
/// A view model that its view activates while it is shown (see AsyncUserControl).
/// </summary>
public interface IActivatableViewModel
{
	bool IsActive { get; set; }
}
