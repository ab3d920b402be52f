namespace Prisarex.Weather.Services
{
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(PropertyNameCaseInsensitive = true)]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Prisarex.Weather.Models.Services.Atmospore.Response.PollenResponse))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Prisarex.Weather.Models.Services.Atmospore.Response.PollenMetaResponse))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Prisarex.Weather.Models.Services.Atmospore.Response.PollenLocationResponse))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Prisarex.Weather.Models.Services.Atmospore.Response.PollenEntryResponse))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.List<global::Prisarex.Weather.Models.Services.Atmospore.Response.PollenEntryResponse>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Prisarex.Weather.Models.Services.Atmospore.Response.PollenSpeciesEntryResponse))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.Dictionary<string, global::Prisarex.Weather.Models.Services.Atmospore.Response.PollenSpeciesEntryResponse>))]
    internal partial class AtmosporeJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
