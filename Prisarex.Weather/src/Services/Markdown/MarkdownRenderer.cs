/*
 * Turns a Markdown string into a lazily produced sequence of Avalonia controls, working line by
 * line. Parse reads the lines in order and handles each with the first rule that matches: heading,
 * horizontal rule, list, bold paragraph, then plain paragraph, skipping blank lines. A list line
 * hands control to ParseBulletList, which shares the line index by reference and consumes the
 * whole run of items before Parse resumes. Font family, right-to-left flag and alignment are
 * computed once per call from the culture and passed to every control factory. Inline bold is
 * flattened: the asterisks are stripped and the whole line is drawn bold.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Media;

namespace Prisarex.Weather.Services.Markdown;

/// <summary>
/// Lightweight Markdown AST parser that returns Avalonia native controls.
/// Supports headings (#, ##, ###), bold (**text**), unordered lists (- item, * item),
/// ordered lists (1. item, 1) item), horizontal rules (---), and paragraphs.
/// </summary>
public static partial class MarkdownRenderer
{
	/// <summary>
	/// Keyed by two-letter language code and shared by all calls and threads, so each code's font
	/// family is built once.
	/// </summary>
	private static readonly ConcurrentDictionary<string, FontFamily> FontFamilyCache = new ();
	private static readonly Thickness H1Margin = new Thickness(0, 0, 0, 12);
	private static readonly Thickness H2Margin = new Thickness(0, 8, 0, 8);
	private static readonly Thickness H3Margin = new Thickness(0, 8, 0, 6);
	private static readonly Thickness ParagraphMargin = new Thickness(0, 0, 0, 8);
	private static readonly Thickness BoldParagraphMargin = new Thickness(0, 0, 0, 4);
	private static readonly Thickness SeparatorMargin = new Thickness(0, 0, 0, 20);
	/// <summary>
	/// The LTR and RTL list margins mirror each other, so a list is indented on the side where
	/// reading starts.
	/// </summary>
	private static readonly Thickness ListMarginLtr = new Thickness(12, 0, 0, 14);
	private static readonly Thickness ListMarginRtl = new Thickness(0, 0, 12, 14);

	private const double H1Size = 20;
	private const double H2Size = 18;
	private const double H3Size = 16;
	private const double DefaultSize = 14;
	private const int ListSpacing = 4;

	[GeneratedRegex(@"\*\*(.*?)\*\*", RegexOptions.Compiled)]
	private static partial Regex BoldPattern();

	/// <summary>
	/// Parses Markdown text into Avalonia controls.
	/// </summary>
	/// <param name="markdown">The Markdown source string.</param>
	/// <param name="culture">Culture used for RTL detection and font fallback. Defaults to current UI culture.</param>
	/// <returns>An enumerable of Avalonia controls representing the rendered Markdown.</returns>
	public static IEnumerable<Control> Parse(string markdown, CultureInfo? culture = null)
	{
		// Null, empty or whitespace-only input yields no controls at all.
		if (string.IsNullOrWhiteSpace(markdown))
		{
			yield break;
		}

		FontFamily fontFamily = GetFontFamilyForCulture(culture);
		// A null culture gives left-to-right layout and the default font.
		bool isRightToLeft = culture?.TextInfo.IsRightToLeft ?? false;
		TextAlignment alignment = isRightToLeft ? TextAlignment.Right : TextAlignment.Left;

		// Splitting on '\n' alone leaves a trailing '\r' on CRLF text, which each line read then
		// trims off.
		string[] lines = markdown.Split('\n');
		int i = 0;

		while (i < lines.Length)
		{
			string line = lines[i].TrimEnd('\r');

			if (string.IsNullOrWhiteSpace(line))
			{
				i++;
				continue;
			}

			// ### Heading
			if (line.StartsWith("### "))
			{
				// The slice drops the "### " prefix; the rest, including any "**", is shown
				// verbatim. A heading needs the space, so "#Title" falls through to a paragraph.
				yield return CreateHeading(line.AsSpan(4), H3Size, H3Margin, fontFamily, alignment, isRightToLeft);
				i++;
				continue;
			}

			// ## Heading
			if (line.StartsWith("## "))
			{
				yield return CreateHeading(line.AsSpan(3), H2Size, H2Margin, fontFamily, alignment, isRightToLeft);
				i++;
				continue;
			}

			// # Heading
			if (line.StartsWith("# "))
			{
				yield return CreateHeading(line.AsSpan(2), H1Size, H1Margin, fontFamily, alignment, isRightToLeft);
				i++;
				continue;
			}

			// --- Separator
			if (line.AsSpan().Trim().SequenceEqual("---".AsSpan()))
			{
				// Surrounding whitespace is allowed, but only exactly three dashes match; "----"
				// becomes a plain paragraph.
				yield return CreateSeparator();
				i++;
				continue;
			}

			// List items (- item, * item, 1. item, 1) item)
			if (TryParseListItem(line.AsSpan().TrimStart(), out _, out _))
			{
				// ParseBulletList advances i itself, so there is no increment here. The test ran
				// on the left-trimmed line, so indented items start a list too.
				yield return ParseBulletList(lines, ref i, fontFamily, isRightToLeft, alignment);
				continue;
			}

			// Paragraph with bold parsing
			if (line.Contains("**"))
			{
				// Any "**" anywhere, even unpaired, makes the whole line one bold paragraph.
				yield return CreateBoldParagraph(line, fontFamily, alignment, isRightToLeft);
				i++;
				continue;
			}

			yield return CreateParagraph(line, fontFamily, alignment, isRightToLeft);
			i++;
		}
	}

	/// <summary>
	/// Consumes consecutive list item lines (bulleted or ordered) starting at the
	/// current position and returns them grouped in a single <see cref="StackPanel"/>.
	/// Advances <paramref name="i"/> past all consumed items and any trailing blank line.
	/// </summary>
	private static StackPanel ParseBulletList(
		string[] lines,
		ref int i,
		FontFamily fontFamily,
		bool isRightToLeft,
		TextAlignment alignment)
	{
		var list = new StackPanel
		{
			Orientation = Orientation.Vertical,
			Spacing = ListSpacing,
			HorizontalAlignment = HorizontalAlignment.Stretch,
			Margin = isRightToLeft ? ListMarginRtl : ListMarginLtr,
			FlowDirection = isRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight
		};

		// A blank line ends the list and is consumed; a non-list line ends it unconsumed so Parse
		// handles it next. Parse calls this only after matching a list item, so the first pass
		// always adds a child and advances i, which keeps Parse from looping forever.
		while (i < lines.Length)
		{
			string rawLine = lines[i].TrimEnd('\r');
			if (string.IsNullOrWhiteSpace(rawLine))
			{
				i++;
				break;
			}

			ReadOnlySpan<char> lineSpan = rawLine.AsSpan();
			ReadOnlySpan<char> trimmedSpan = lineSpan.TrimStart();

			if (!TryParseListItem(trimmedSpan, out ReadOnlySpan<char> marker, out ReadOnlySpan<char> content))
			{
				break;
			}

			// Leading whitespace is counted in characters and used directly as the item margin, so
			// "  - a" gives an indent of 2.
			int indent = lineSpan.Length - trimmedSpan.Length;
			list.Children.Add(CreateListItem(marker, content, indent, fontFamily, isRightToLeft, alignment));

			i++;
		}

		return list;
	}

	/// <summary>
	/// Detects whether <paramref name="text"/> starts with a Markdown list marker
	/// (<c>-</c>, <c>*</c>, or an ordered marker like <c>1.</c> / <c>1)</c>) followed by a space.
	/// On a match, <paramref name="marker"/> holds the marker portion (including the trailing space)
	/// and <paramref name="itemText"/> holds the remaining content.
	/// </summary>
	private static bool TryParseListItem(ReadOnlySpan<char> text, out ReadOnlySpan<char> marker, out ReadOnlySpan<char> itemText)
	{
		// Bullets give a two-character marker: "- milk" yields marker "- " and text "milk".
		if (text.StartsWith("- ") || text.StartsWith("* "))
		{
			marker = text[..2];
			itemText = text[2..];
			return true;
		}

		int digits = 0;
		while (digits < text.Length && char.IsDigit(text[digits]))
		{
			digits++;
		}

		// Requires room for both the separator and the following space. For "12) a", digits is 2,
		// text[2] is ')' and text[3] is ' ', giving marker "12) " and text "a". "3." fails because
		// 3 is not less than 2. char.IsDigit also accepts non-ASCII decimal digits.
		if (digits > 0 && digits + 1 < text.Length)
		{
			char separator = text[digits];
			if ((separator == '.' || separator == ')') && text[digits + 1] == ' ')
			{
				marker = text[..(digits + 2)];
				itemText = text[(digits + 2)..];
				return true;
			}
		}

		marker = default;
		itemText = default;
		return false;
	}

	private static FontFamily GetFontFamilyForCulture(CultureInfo? culture)
	{
		if (culture is null)
		{
			return FontFamily.Default;
		}

		// Keyed by two-letter language name, so "zh-CN" and "zh-TW" share one entry; unlisted
		// languages cache FontFamily.Default.
		string code = culture.TwoLetterISOLanguageName;
		return FontFamilyCache.GetOrAdd(code, static code => code.ToLowerInvariant() switch
		{
			"zh" => new FontFamily("Microsoft YaHei UI, Microsoft YaHei, SimHei, MS Gothic, Arial Unicode MS, sans-serif"),
			"ja" => new FontFamily("Yu Gothic UI, MS Gothic, Meiryo, Arial Unicode MS, sans-serif"),
			"ko" => new FontFamily("Malgun Gothic, Gulim, Arial Unicode MS, sans-serif"),
			"ar" => new FontFamily("Segoe UI, Tahoma, Arial Unicode MS, sans-serif"),
			"fa" => new FontFamily("Segoe UI, Tahoma, Arial Unicode MS, sans-serif"),
			"hi" => new FontFamily("Nirmala UI, Mangal, Arial Unicode MS, sans-serif"),
			_ => FontFamily.Default,
		});
	}

	private static TextBlock CreateHeading(ReadOnlySpan<char> text, double fontSize, Thickness margin, FontFamily fontFamily, TextAlignment alignment, bool isRightToLeft) =>
		new TextBlock
		{
			Text = text.ToString(), FontSize = fontSize, FontWeight = FontWeight.Bold, Margin = margin, FontFamily = fontFamily,
			TextAlignment = alignment, FlowDirection = isRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
			TextWrapping = TextWrapping.Wrap,
		};

	private static TextBlock CreateParagraph(string text, FontFamily fontFamily, TextAlignment alignment, bool isRightToLeft) =>
		new TextBlock
		{
			Text = text, FontSize = DefaultSize, Margin = ParagraphMargin, FontFamily = fontFamily,
			TextAlignment = alignment, FlowDirection = isRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
			TextWrapping = TextWrapping.Wrap,
		};

	private static TextBlock CreateBoldParagraph(string text, FontFamily fontFamily, TextAlignment alignment, bool isRightToLeft)
	{
		// The pattern is non-greedy, so "**a** and **b**" becomes "a and b"; an unpaired "**"
		// stays in the text.
		string plainText = BoldPattern().Replace(text, "$1");
		return new TextBlock
		{
			Text = plainText, FontSize = DefaultSize, FontWeight = FontWeight.Bold, Margin = BoldParagraphMargin,
			FontFamily = fontFamily, TextAlignment = alignment,
			FlowDirection = isRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
			TextWrapping = TextWrapping.Wrap,
		};
	}

	private static StackPanel CreateListItem(ReadOnlySpan<char> marker, ReadOnlySpan<char> text, int indent, FontFamily fontFamily, bool isRightToLeft, TextAlignment alignment)
	{
		string itemText = text.ToString();
		// Only text beginning with "**" turns bold, and then both marker and text are bold; "buy
		// **milk**" keeps its asterisks and normal weight.
		bool isBold = itemText.StartsWith("**");
		string plainText = isBold ? BoldPattern().Replace(itemText, "$1") : itemText;
		FontWeight weight = isBold ? FontWeight.Bold : FontWeight.Normal;

		// In right-to-left layout the indent goes on the right margin, so nested items still move
		// inward from the reading edge.
		var item = new StackPanel
		{
			Orientation = Orientation.Horizontal,
			HorizontalAlignment = HorizontalAlignment.Stretch,
			VerticalAlignment = VerticalAlignment.Top,
			FlowDirection = isRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
			Margin = isRightToLeft
				? new Thickness(0, 0, indent, 0)
				: new Thickness(indent, 0, 0, 0),
		};

		// The marker keeps its trailing space, which forms the gap between marker and text.
		string markerStr = marker.ToString();
		item.Children.Add(new TextBlock
		{
			Text = markerStr,
			FontSize = DefaultSize,
			FontWeight = weight,
			FontFamily = fontFamily,
			TextAlignment = alignment,
			FlowDirection = isRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight
		});
		item.Children.Add(new TextBlock
		{
			Text = plainText,
			FontSize = DefaultSize,
			FontWeight = weight,
			FontFamily = fontFamily,
			TextAlignment = alignment,
			FlowDirection = isRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
			TextWrapping = TextWrapping.Wrap,
		});

		return item;
	}

	/// <summary>
	/// No fill or width is set here; the rule's look comes from styles matching the "separator"
	/// class.
	/// </summary>
	private static Rectangle CreateSeparator() =>
		new Rectangle { Height = 1, Margin = SeparatorMargin, Classes = { "separator" } };
}
