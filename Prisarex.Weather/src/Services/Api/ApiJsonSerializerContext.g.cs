namespace Prisarex.Weather.Services.Api {
    [System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Prisarex.Weather.Services.Api.ApiResponseModels.HealthResponse))]
    [System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Prisarex.Weather.Services.Api.ApiResponseModels.IsAliveResponse))]
    [System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Prisarex.Weather.Services.Api.ApiResponseModels.ErrorResponse))]
    [System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Prisarex.Weather.Services.Api.ApiResponseModels.LocationNotFoundResponse))]
    [System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Prisarex.Weather.Services.Api.ApiResponseModels.SuccessResponse))]
    [System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(WriteIndented = false)]
    public partial class ApiJsonSerializerContext : global::System.Text.Json.Serialization.JsonSerializerContext {
    }
}
