using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using DwdAlertsResponse = Prisarex.Weather.Models.Services.WeatherAlert.Dwd.DwdAlertsResponse;
using DwdWarningResponse = Prisarex.Weather.Models.Services.WeatherAlert.Dwd.DwdWarningResponse;

namespace Prisarex.Weather.Services;

[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(DwdAlertsResponse))]
internal partial class WeatherAlertJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
{
#if false // pasted generator output: the source generator now writes these members
    public JsonTypeInfo<DwdAlertsResponse> DwdAlertsResponse
    {
        // This is built once per context through Options and then cached in the field, so later
        // reads return the same instance.
        get => _DwdAlertsResponse ??= (JsonTypeInfo<DwdAlertsResponse>)Options.GetTypeInfo(typeof(DwdAlertsResponse));
    }

    private JsonTypeInfo<DwdAlertsResponse> Create_DwdAlertsResponse(JsonSerializerOptions options)
    {
        // When the options supply a runtime converter for this type, its type info is used
        // instead, and the metadata below is never built.
        if (!TryGetTypeInfoForRuntimeCustomConverter<DwdAlertsResponse>(options, out JsonTypeInfo<DwdAlertsResponse> jsonTypeInfo))
        {
            JsonObjectInfoValues<DwdAlertsResponse> objectInfo = new JsonObjectInfoValues<DwdAlertsResponse>
            {
                ObjectCreator = () => new DwdAlertsResponse(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DwdAlertsResponsePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(DwdAlertsResponse).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Type.EmptyTypes, null),
                SerializeHandler = DwdAlertsResponseSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // This is set on both branches so that the type info records which resolver produced it,
        // whichever way it was obtained.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private static JsonPropertyInfo[] DwdAlertsResponsePropInit(JsonSerializerOptions options)
    {
        // The array size must match the number of entries filled below; a fourth property needs
        // both a larger array and a new slot.
        JsonPropertyInfo[] properties = new JsonPropertyInfo[3];

        JsonPropertyInfoValues<long?> info0 = new JsonPropertyInfoValues<long?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DwdAlertsResponse),
            Converter = null,
            Getter = static obj => ((DwdAlertsResponse)obj).Time,
            Setter = static (obj, value) => ((DwdAlertsResponse)obj).Time = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Time",
            JsonPropertyName = "time",
            AttributeProviderFactory = () => typeof(DwdAlertsResponse).GetProperty("Time", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(long?), global::System.Type.EmptyTypes, null)
        };
        // The slot order here is also the default property order used by metadata-based
        // serialization.
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.Dictionary<string, DwdWarningResponse>>?> info1 = new JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.Dictionary<string, DwdWarningResponse>>?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DwdAlertsResponse),
            Converter = null,
            Getter = static obj => ((DwdAlertsResponse)obj).Warnings,
            Setter = static (obj, value) => ((DwdAlertsResponse)obj).Warnings = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Warnings",
            JsonPropertyName = "warnings",
            AttributeProviderFactory = () => typeof(DwdAlertsResponse).GetProperty("Warnings", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.Dictionary<string, DwdWarningResponse>>), global::System.Type.EmptyTypes, null)
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

        // VorabInformation has the same nested shape as Warnings: an outer key maps to an inner
        // table of warnings keyed by string.
        JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.Dictionary<string, DwdWarningResponse>>?> info2 = new JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.Dictionary<string, DwdWarningResponse>>?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(DwdAlertsResponse),
            Converter = null,
            Getter = static obj => ((DwdAlertsResponse)obj).VorabInformation,
            Setter = static (obj, value) => ((DwdAlertsResponse)obj).VorabInformation = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "VorabInformation",
            JsonPropertyName = "vorabInformation",
            AttributeProviderFactory = () => typeof(DwdAlertsResponse).GetProperty("VorabInformation", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.Dictionary<string, DwdWarningResponse>>), global::System.Type.EmptyTypes, null)
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

        return properties;
    }

    /// <summary>
    /// This fast path writes the fixed property names directly instead of going through the
    /// property metadata, so any rename or new property has to be mirrored both here and in
    /// DwdAlertsResponsePropInit.
    /// </summary>
    private void DwdAlertsResponseSerializeHandler(Utf8JsonWriter writer, DwdAlertsResponse? value)
    {
        // A null root is written as the JSON literal null rather than as an empty object.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        // The names are written first, and no member is skipped when null, so each of the three
        // keys appears in every written object; null values come out as JSON null.
        writer.WritePropertyName(PropName_time);
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.Time, NullableInt64);

        writer.WritePropertyName(PropName_warnings);
        DictionaryStringDictionaryStringDwdWarningResponseSerializeHandler(writer, value.Warnings);

        writer.WritePropertyName(PropName_vorabInformation);
        DictionaryStringDictionaryStringDwdWarningResponseSerializeHandler(writer, value.VorabInformation);

        writer.WriteEndObject();
    }

    public JsonTypeInfo<DwdWarningResponse> DwdWarningResponse
    {
        get => _DwdWarningResponse ??= (JsonTypeInfo<DwdWarningResponse>)Options.GetTypeInfo(typeof(DwdWarningResponse));
    }

    /// <summary>
    /// This builds the metadata for a single warning entry in the same way as for the response,
    /// with the property list created lazily from DwdWarningResponsePropInit.
    /// </summary>
    private JsonTypeInfo<DwdWarningResponse> Create_DwdWarningResponse(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DwdWarningResponse>(options, out JsonTypeInfo<DwdWarningResponse> jsonTypeInfo))
        {
            JsonObjectInfoValues<DwdWarningResponse> objectInfo = new JsonObjectInfoValues<DwdWarningResponse>
            {
                ObjectCreator = () => new DwdWarningResponse(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DwdWarningResponsePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(DwdWarningResponse).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Type.EmptyTypes, null),
                SerializeHandler = DwdWarningResponseSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
#endif
}
