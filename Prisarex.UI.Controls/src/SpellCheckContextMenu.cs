/*
 * Builds a context menu for text-input controls on each Loaded event: optional spelling
 * suggestions, then Cut, Copy, Paste, Undo, Redo and Select All, with separators between the
 * groups. Only placement targets whose exact runtime type appears in the registered list get
 * items, so subclasses of those types are not matched. Spelling suggestions are added only for the
 * types marked as allowing spell check, and only when the target's SpellCheck is enabled. For
 * those, the word at the caret supplies the suggestions, which run the standard
 * spelling-correction commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;


namespace Prisarex.UI.Controls
{
    public class SpellCheckContextMenu : ContextMenu
    {
        /// <summary>
        /// Pairs a control type with whether it may show spelling suggestions. The flag defaults to
        /// false.
        /// </summary>
        internal class RegisteredType
        {
            public Type Type { get; set; }
            public bool IsSpellCheckAllowed { get; set; }

            public RegisteredType(Type type, bool isSpellCheckAllowed = false)
            {
                Type = type;
                IsSpellCheckAllowed = isSpellCheckAllowed;
            }
        }


        /// <summary>
        /// PasswordBox and DatePickerTextBox get the edit commands but never suggestions.
        /// </summary>
        private static readonly IList<RegisteredType> _acceptableTypes = new List<RegisteredType>
        {
            new(typeof(TextBox), true),
            new(typeof(RichTextBox), true),
            new(typeof(PasswordBox)),
            new(typeof(DatePickerTextBox))
        };


        public static readonly DependencyProperty MenuItemHeaderTemplateProperty =
            DependencyProperty.Register("MenuItemHeaderTemplate",
                                        typeof(DataTemplate),
                                        typeof(SpellCheckContextMenu),
                                        new PropertyMetadata(null));


        private UIElement _parent;


        public DataTemplate MenuItemHeaderTemplate
        {
            get => (DataTemplate)GetValue(MenuItemHeaderTemplateProperty);
            set => SetValue(MenuItemHeaderTemplateProperty, value);
        }


        public SpellCheckContextMenu() =>
            Loaded += OnLoaded;


        /// <summary>
        /// The type test uses exact equality, so a class derived from TextBox is rejected and the
        /// menu is left unchanged.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (sender is not ContextMenu contextMenu)
            {
                return;
            }

            Type type = contextMenu.PlacementTarget.GetType();

            if (_acceptableTypes.All((RegisteredType x) => x.Type != type))
            {
                return;
            }

            // Kept for BuildContextMenu and BuildSpellingSuggestions, which both read the target's
            // type again.
            _parent = contextMenu.PlacementTarget;

            BuildContextMenu();
        }


        private void BuildContextMenu()
        {
            // Clearing first makes each Loaded rebuild from scratch, so suggestions from an
            // earlier word do not pile up.
            Items.Clear();

            Type type = _parent.GetType();

            if (_acceptableTypes.Any((RegisteredType x) => x.Type == type && x.IsSpellCheckAllowed))
            {
                if (_parent is not TextBoxBase textBoxBase)
                {
                    return;
                }

                // With spell check off, the menu holds only the standard commands. With it on, the
                // suggestion block and its trailing separator come first.
                if (textBoxBase.SpellCheck.IsEnabled)
                {
                    BuildSpellingSuggestions();
                }
            }

            // Each item takes the shared header template. For example, two suggestions give 13
            // entries in all: 2 suggestions, a separator, Ignore All, a separator, then Cut, Copy,
            // Paste, a separator, Undo, Redo, a separator and Select All.
            MenuItem menuItem = new()
            {
                Header = "Cut",
                HeaderTemplate = MenuItemHeaderTemplate,
                Command = ApplicationCommands.Cut
            };

            Items.Add(menuItem);

            menuItem = new MenuItem
            {
                Header = "Copy",
                HeaderTemplate = MenuItemHeaderTemplate,
                Command = ApplicationCommands.Copy
            };

            Items.Add(menuItem);

            menuItem = new MenuItem
            {
                Header = "Paste",
                HeaderTemplate = MenuItemHeaderTemplate,
                Command = ApplicationCommands.Paste
            };

            Items.Add(menuItem);

            Items.Add(new Separator());

            menuItem = new MenuItem
            {
                Header = "Undo",
                HeaderTemplate = MenuItemHeaderTemplate,
                Command = ApplicationCommands.Undo
            };

            Items.Add(menuItem);

            menuItem = new MenuItem
            {
                Header = "Redo",
                HeaderTemplate = MenuItemHeaderTemplate,
                Command = ApplicationCommands.Redo
            };

            Items.Add(menuItem);

            Items.Add(new Separator());

            menuItem = new MenuItem
            {
                Header = "Select All",
                HeaderTemplate = MenuItemHeaderTemplate,
                Command = ApplicationCommands.SelectAll
            };

            Items.Add(menuItem);
        }


        private void BuildSpellingSuggestions()
        {
            SpellingError spellingError = null;
            MenuItem menuItem;

            Type type = _parent.GetType();

            // Exact type checks choose how the caret is read: a character index for TextBox, a
            // TextPointer for RichTextBox. Any other type leaves spellingError null.
            if (type == typeof(TextBox))
            {
                TextBox textBox = (TextBox)_parent;
                spellingError = textBox.GetSpellingError(textBox.CaretIndex);
            }
            else if (type == typeof(RichTextBox))
            {
                RichTextBox richTextBox = (RichTextBox)_parent;
                spellingError = richTextBox.GetSpellingError(richTextBox.CaretPosition);
            }

            // No error at the caret, or an error with no suggestions, yields one disabled
            // placeholder item.
            if (spellingError == null || !spellingError.Suggestions.Any())
            {
                menuItem = new MenuItem
                {
                    Header = "(No Suggestions)",
                    HeaderTemplate = MenuItemHeaderTemplate,
                    IsEnabled = false
                };

                Items.Add(menuItem);
            }
            else
            {
                foreach (string suggestion in spellingError.Suggestions)
                {
                    // The suggestion text is both header and command parameter, so
                    // CorrectSpellingError replaces the misspelled word with that text.
                    menuItem = new MenuItem
                    {
                        Header = suggestion,
                        HeaderTemplate = MenuItemHeaderTemplate,
                        FontWeight = FontWeights.Bold,
                        Command = EditingCommands.CorrectSpellingError,
                        CommandParameter = suggestion
                    };

                    Items.Add(menuItem);
                }

                Items.Add(new Separator());

                menuItem = new MenuItem
                {
                    Header = "Ignore All",
                    HeaderTemplate = MenuItemHeaderTemplate,
                    Command = EditingCommands.IgnoreSpellingError
                };

                Items.Add(menuItem);
            }

            // Separates the suggestion block from the Cut/Copy/Paste group that BuildContextMenu
            // adds next.
            Items.Add(new Separator());
        }
    }
}
