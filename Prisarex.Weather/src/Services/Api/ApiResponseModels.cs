using System;

namespace Prisarex.Weather.Services.Api
{
    /// <summary>
    /// Response models for the Prisarex.Weather API endpoints.
    /// </summary>
    public static class ApiResponseModels
    {
        /// <summary>
        /// Response model with health status and application details.
        /// </summary>
        public sealed record HealthResponse(
            string Status,
            string Application,
            string Version,
            DateTime Timestamp);

        /// <summary>
        /// Response model for /is-alive endpoint.
        /// Simple boolean indicator.
        /// </summary>
        public sealed record IsAliveResponse(bool Alive);

        /// <summary>
        /// Response model for errors.
        /// Contains the error message.
        /// </summary>
        public sealed record ErrorResponse(string Error);

        /// <summary>
        /// Response model for location not found errors.
        /// </summary>
        public sealed record LocationNotFoundResponse(string Error, string Query);

        /// <summary>
        /// Response model for successful operations.
        /// Returns simple success message.
        /// </summary>
        public sealed record SuccessResponse(bool Success, string Message);
    }
}
