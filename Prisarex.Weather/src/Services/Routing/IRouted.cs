namespace Prisarex.Weather.Services.Routing;

/// <summary>
/// A view model that is handed the router that navigated to it.
/// </summary>
public interface IRouted
{
	IRouter Router { get; set; }
}
