namespace Prisarex.Weather.Helpers
{
    /// <inheritdoc />
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true, WriteIndented = true, IndentSize = 4)]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Prisarex.Weather.Models.DTO.PreferencesDto))]
    internal partial class PreferencesJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
