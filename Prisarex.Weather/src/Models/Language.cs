/*
 * Lists the selectable languages, each tagged with a System.ComponentModel Description holding its
 * name as written in that language.
 */
using System.ComponentModel;

namespace Prisarex.Weather.Models;

/// <summary>
/// Represents supported languages.
/// </summary>
public enum Language
{
    /// <summary>
    /// Members have no explicit values, so they number from zero in declaration order, and
    /// reordering them changes each member's underlying value.
    /// </summary>
    [Description( "Deutsch" )] German,
    [Description( "English" )] English,
    [Description( "Español" )] Spanish,
    [Description( "Français" )] French,
    [Description( "Italiano" )] Italian,
    [Description( "Português" )] Portuguese,
    [Description( "العربية" )] Arabic,
    [Description( "中文" )] Chinese,
    [Description( "हिन्दी" )] Hindi,
    [Description( "日本語" )] Japanese,
    [Description( "한국어" )] Korean,
    [Description( "فارسی" )] Persian,
    [Description( "Igpay Atinlay" )] PigLatin
}
