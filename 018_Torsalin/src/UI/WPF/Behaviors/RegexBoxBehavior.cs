using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// Класс описывает поведение текстбокса для ввода и проверки определенного символа в начале и конце строки.
    /// </summary>
    public sealed class RegexBoxBehavior
    {
        /// <summary>
        /// Зависимое сойство с символом, который должен быть в начале строки.
        /// </summary>
        public static readonly DependencyProperty StartsWithProperty = DependencyProperty.RegisterAttached(
            "StartsWith",
            typeof(string),
            typeof(RegexBoxBehavior),
            new UIPropertyMetadata(string.Empty, OnStartsWithChanged));

        /// <summary>
        /// Зависимое свойство с символом, который должен быть в конце строки.
        /// </summary>
        public static readonly DependencyProperty EndsWithProperty = DependencyProperty.RegisterAttached(
            "EndsWith",
            typeof(string),
            typeof(RegexBoxBehavior),
            new UIPropertyMetadata(string.Empty, OnEndsWithChanged));

        /// <summary>
        /// Зависимое свойство с регулярным выражением.
        /// </summary>
        public static readonly DependencyProperty RegexTemplateProperty = DependencyProperty.RegisterAttached(
            "RegexTemplate",
            typeof(string),
            typeof(RegexBoxBehavior),
            new UIPropertyMetadata(string.Empty, OnRegexTemplateChanged));

        /// <summary>
        /// Внутреннее зависимое свойство для хранения данных о работе текущего класса.
        /// </summary>
        private static readonly DependencyProperty regexBoxBehaviorProperty = DependencyProperty.RegisterAttached(
            "RegexBoxBehavior",
            typeof(RegexBoxBehavior),
            typeof(RegexBoxBehavior),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Объект текстбокса.
        /// </summary>
        private readonly TextBox mTextBox;

        /// <summary>
        /// Регулярное выражение.
        /// </summary>
        private readonly string template;

        /// <summary>
        /// Флаг измененного текста.
        /// </summary>
        private bool valueChange = false;

        /// <summary>
        /// Флаг изменения текста.
        /// </summary>
        private bool textChange = false;

        /// <summary>
        /// Массив с символами, котоыре входят в регулярное выражение.
        /// </summary>
        private char[] rightSymbols;

        /// <summary>
        /// Символ, который должен быть в начале строки.
        /// </summary>
        private char startsWithSymbol = '\0';

        /// <summary>
        /// Символ, который должен быть в конце строки.
        /// </summary>
        private char endsWithSymbol = '\0';

        /// <summary>
        /// Переменная для хранения строки, которая прошла по условию проверки.
        /// </summary>
        private string oldValidText;

        /// <summary>
        /// Конструктор класса.Инициализируем текстбок и блокируем его для шаблона.
        /// </summary>
        /// <param name="textBox">Объект текстбокса.</param>
        private RegexBoxBehavior(TextBox textBox)
        {
            mTextBox = textBox;
            // The template is read only here, so a template change replaces the whole behavior.
            template = GetRegexTemplate(textBox) ?? string.Empty;
            mTextBox.Text = string.Empty;
            // Creating a behavior clears the current text; this happens on the first attached
            // property set and on every template change. The box stays read-only until Attach has
            // built the allowed set.
            mTextBox.IsReadOnly = true;
        }

        /// <summary>
        /// Получаем текущий символ, который должен быть в начале стоки.
        /// </summary>
        /// <param name="obj">Объект текстбокса.</param>
        /// <returns>Возвращаем символ, который должен быть в начале строки.</returns>
        public static string GetStartsWith(TextBox obj)
        {
            return (string)obj.GetValue(StartsWithProperty);
        }

        /// <summary>
        /// Устанавливаем текущий символ, который должен быть в начале строки.
        /// </summary>
        /// <param name="obj">Объект текстбокса.</param>
        /// <param name="value">Символ, который должен быть в начале строки.</param>
        public static void SetStartsWith(TextBox obj, string value)
        {
            obj.SetValue(StartsWithProperty, value);
        }

        /// <summary>
        /// Получаем текущий символ, который должен быть в конце стоки.
        /// </summary>
        /// <param name="obj">Объект текстбокса.</param>
        /// <returns>Возвращаем символ, который должен быть в конце строки.</returns>
        public static string GetEndsWith(TextBox obj)
        {
            return (string)obj.GetValue(EndsWithProperty);
        }

        /// <summary>
        /// Устанавливаем текущий символ, который должен быть в конце строки.
        /// </summary>
        /// <param name="obj">Объект текстбокса.</param>
        /// <param name="value">Символ, который должен быть в конце строки.</param>
        public static void SetEndsWith(TextBox obj, string value)
        {
            obj.SetValue(EndsWithProperty, value);
        }

        /// <summary>
        /// Получаем текущее регулярное выражение.
        /// </summary>
        /// <param name="obj">Объект текстбокса.</param>
        /// <returns>Возвращаем текущее регулярное выражение.</returns>
        public static string GetRegexTemplate(TextBox obj)
        {
            return (string)obj.GetValue(RegexTemplateProperty);
        }

        /// <summary>
        /// Устанавливаем текущее регулярное выражение.
        /// </summary>
        /// <param name="obj">Объект текстбокса.</param>
        /// <param name="value">Регулярное выражение.</param>
        public static void SetRegexTemplate(TextBox obj, string value)
        {
            obj.SetValue(RegexTemplateProperty, value);
        }

        /// <summary>
        /// Событие на изменение символа в конце строки, устанавливаем конечный символ в поведение на текстбоксе.
        /// </summary>
        /// <param name="d">Объект.</param>
        /// <param name="e">Аргументы события.</param>
        private static void OnEndsWithChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            RegexBoxBehavior behavior = SetBehavior(d, e);
            string symbol = (string)e.NewValue;
            // Only the first character is used, and null or empty leaves the current end marker
            // unchanged. The marker is stored as given, while typed characters are upper-cased
            // before most comparisons.
            if (!string.IsNullOrEmpty(symbol))
            {
                behavior.endsWithSymbol = symbol[0];
                // The existing text is rewritten at once for the new marker.
                behavior.CheckTextBox(behavior.mTextBox);
            }
        }

        /// <summary>
        /// Событие на изменение текущего символа в начале строки, устанавливаем начальный символ в поведение на текстбоксе.
        /// </summary>
        /// <param name="d">Объект.</param>
        /// <param name="e">Аргументы события.</param>
        private static void OnStartsWithChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            RegexBoxBehavior behavior = SetBehavior(d, e);
            string symbol = (string)e.NewValue;
            // Same rules as for the end marker: only the first character counts, and an empty
            // value keeps the current one.
            if (!string.IsNullOrEmpty(symbol))
            {
                behavior.startsWithSymbol = symbol[0];
                behavior.CheckTextBox(behavior.mTextBox);
            }
        }

        /// <summary>
        /// Событие на изменение текущего регулярного выражения, устанавливаем регулярное выражение в поведение на текстбоксе.
        /// </summary>
        /// <param name="d">Объект.</param>
        /// <param name="e">Аргументы события.</param>
        private static void OnRegexTemplateChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            RegexBoxBehavior oldBehavior = GetRegexBoxBehavior(d);
            if (oldBehavior != null)
            {
                oldBehavior.Detach();
                // The stored behavior is cleared first so that SetBehavior builds a new instance,
                // whose constructor reads the new template. Otherwise SetBehavior would return the
                // detached one.
                SetRegexBoxBehavior(d, null);
            }

            RegexBoxBehavior behavior = SetBehavior(d, e);
            if (oldBehavior != null)
            {
                // The new instance starts with both markers at '\0', so the markers of the
                // detached one are carried over. The text, cleared by the constructor, is not.
                behavior.startsWithSymbol = oldBehavior.startsWithSymbol;
                behavior.endsWithSymbol = oldBehavior.endsWithSymbol;
            }
        }

        /// <summary>
        /// Событие на изменение текста.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Аргументы события.</param>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            // The check runs only while textChange is set, and both KeyDown and CheckTextBox clear
            // it.
            if (textChange)
            {
                TextBox textBox = sender as TextBox;
                if (textBox == null)
                {
                    return;
                }

                CheckTextBox(textBox);
            }
        }

        /// <summary>
        /// Событие на ввод текста в текстбокс.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Аргументы события.</param>
        private void KeyDown(object sender, TextCompositionEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            textChange = false;
            // Once boolTextBox in LostFocus has set valueChange, none of the checks below run.
            // From index 2 on, a character typed at the end passes unchecked.
            if (!valueChange)
            {
                // Empty composition text is treated as a space, which is never in the allowed set.
                char symbol = e.Text.Length > 0 ? e.Text[0] : ' ';

                // Input is accepted only when the caret, or the end of the selection, is at the
                // end of the text. For example, with text "S AB" and the caret at 1, index 1 < 4
                // and the character is dropped.
                int index = textBox.SelectionStart + textBox.SelectionLength;
                if (index < textBox.Text.Length)
                {
                    e.Handled = true;
                    return;
                }

                // Проверка вводимого символа в зависимости от его позиции и заданных начального и конечного символов.
                if (index == 0)
                {
                    // At position 0, a character equal to the only configured marker is rejected.
                    // This comparison does not upper-case the typed character.
                    bool first = (startsWithSymbol == '\0' && symbol == endsWithSymbol) ||
                                 (symbol == startsWithSymbol && endsWithSymbol == '\0');
                    if (first)
                    {
                        e.Handled = true;
                        return;
                    }

                    // Any other first character must be in the allowed set, compared regardless of
                    // case.
                    if (!CheckSymbolWithRightArray(symbol))
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else if (index == 1)
                {
                    // At position 1, the upper-cased character is rejected when it equals the
                    // start marker, or when it equals the end marker while a start marker is set.
                    if ((startsWithSymbol != '\0' && char.ToUpper(symbol) == endsWithSymbol) ||
                        startsWithSymbol != '\0' && char.ToUpper(symbol) == startsWithSymbol ||
                        char.ToUpper(symbol) == startsWithSymbol && endsWithSymbol != '\0')
                    {
                        e.Handled = true;
                        return;
                    }

                    // With only an end marker, typing that marker after a first character outside
                    // the allowed set appends it directly and cancels the normal input.
                    if (startsWithSymbol == '\0' && char.ToUpper(symbol) == endsWithSymbol)
                    {
                        if (!CheckSymbolWithRightArray(textBox.Text[0]))
                        {
                            // Assigning Text moves the caret, so the selection is saved before and
                            // restored after.
                            int selectionStart = textBox.SelectionStart;
                            int selectionLength = textBox.SelectionLength;
                            textBox.Text = textBox.Text + symbol;
                            textBox.SelectionStart = selectionStart;
                            textBox.SelectionLength = selectionLength;
                            e.Handled = true;
                            return;
                        }
                    }

                    if (startsWithSymbol != '\0')
                    {
                        if (!CheckSymbolWithRightArray(textBox.Text[0]))
                        {
                            int selectionStart = textBox.SelectionStart;
                            int selectionLength = textBox.SelectionLength;
                            // The typed character is appended after the existing one, and the
                            // caret moves one place right: text "#" with the caret at 1, typing
                            // "A", gives "#A" with the caret at 2.
                            textBox.Text = textBox.Text + symbol;
                            textBox.SelectionStart = selectionStart + 1;
                            textBox.SelectionLength = selectionLength;
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Событие на вставку значений в текстбокс.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Аргументы события.</param>
        private void Pasting(object sender, DataObjectPastingEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            // Only Unicode text is inspected; other formats are pasted without any handling here.
            if (e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
            {
                string txt = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;
                // CheckWithStarts needs every pasted character to be in the allowed set and the
                // first one to match the start marker. The end-marker branch below therefore runs
                // only for such text.
                if (!CheckWithStarts(txt))
                {
                    // The paste itself is not cancelled. The kept prefix and the allowed pasted
                    // characters are taken before the paste, and the rewrite is queued on the
                    // dispatcher, so it runs after the pasted text is in the box.
                    string rigthTextWithStarts = GetRigthTextWithStarts(textBox);
                    string validText = new string(txt.Where(c => CheckSymbolWithRightArray(c)).ToArray());
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
                    {
                        int selectionStart = textBox.SelectionStart;
                        // The space separates the kept prefix from the pasted text, and Trim drops
                        // it when either side is empty. For example, prefix "#A" and pasted "b1"
                        // give "#A b1".
                        textBox.Text = (rigthTextWithStarts + " " + validText).Trim();
                        if (selectionStart >= rigthTextWithStarts.Length)
                        {
                            selectionStart = rigthTextWithStarts.Length;
                        }

                        // The caret goes one past the clamped position, so prefix "#A" with the
                        // caret at 5 ends at 3.
                        textBox.SelectionStart = selectionStart + 1;
                    }));
                }
                else if (!CheckWithEnds(txt))
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
                    {
                        string rigthTextWithEnds = GetRightTextWithEnds(textBox);
                        // Here the pasted text leads and the kept suffix follows, so pasted "AB"
                        // and suffix "C$" give "AB C$".
                        textBox.Text = (txt + " " + rigthTextWithEnds).Trim();
                    }));
                }
            }
        }

        /// <summary>
        /// Событие потери фокуса текстбоком.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Аргументы события.</param>
        private void LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            string text = textBox.Text;
            // An empty box is filled with the configured markers, separated by a space when both
            // are set, as in "S E".
            if (string.IsNullOrEmpty(text))
            {
                bool isStarts = startsWithSymbol != '\0';
                bool isEnds = endsWithSymbol != '\0';
                if (isStarts && isEnds)
                {
                    textBox.Text = startsWithSymbol + " " + endsWithSymbol;
                }
                else if (isEnds)
                {
                    textBox.Text = endsWithSymbol.ToString();
                }
                else if (isStarts)
                {
                    textBox.Text = startsWithSymbol.ToString();
                }
            }
            else
            {
                char[] textArray = text.ToCharArray();
                // Here the text has exactly one character, since empty text was handled above.
                if (textArray.Length < 2)
                {
                    if (CheckSymbolWithRightArray(textArray[0]))
                    {
                        // The single character counts as a marker only when it is also in the
                        // allowed set, as the check above requires.
                        if (char.ToUpper(textArray[0]) == startsWithSymbol || char.ToUpper(textArray[0]) == endsWithSymbol)
                        {
                            if (endsWithSymbol == '\0')
                            {
                                textBox.Text = startsWithSymbol + string.Empty;
                                return;
                            }

                            if (startsWithSymbol == '\0')
                            {
                                textBox.Text = endsWithSymbol + string.Empty;
                            }
                        }
                        else
                        {
                            if (startsWithSymbol != '\0' && endsWithSymbol != '\0')
                            {
                                // A lone body character is wrapped in the markers and keeps its
                                // case: "a" with markers S and E becomes "S a E".
                                textBox.Text = startsWithSymbol + " " + textArray[0] + " " + endsWithSymbol;
                                return;
                            }

                            if (startsWithSymbol != '\0')
                            {
                                textBox.Text = startsWithSymbol + " " + textArray[0];
                                return;
                            }

                            textBox.Text = textArray[0] + " " + endsWithSymbol;
                        }
                    }
                    else
                    {
                        // A single character outside the allowed set is replaced by an empty
                        // string when both markers are set, and by the one marker otherwise. It is
                        // left as is when no marker is set.
                        boolTextBox("");
                    }
                }
                else
                {
                    // When a start marker is set, two characters are skipped, which assumes the
                    // text begins with the marker and a space. With markers S and E, "S ABE" gives
                    // the body "AB" after the trailing E is removed, and the result is "S AB E".
                    string newValue = text.Substring(startsWithSymbol == '\0' ? 0 : 2).Trim();
                    if (endsWithSymbol != '\0' && newValue.Length > 0 && newValue[newValue.Length - 1] == endsWithSymbol)
                    {
                        newValue = newValue.Remove(newValue.Length - 1);
                    }

                    // The built string is used only when both markers are set; see boolTextBox.
                    boolTextBox(startsWithSymbol + " " + newValue + " " + endsWithSymbol);
                }
            }

            void boolTextBox(string startsWithEnds)
            {
                // Setting valueChange turns off the per-keystroke checks in KeyDown from then on.
                // With only one marker set, the argument is ignored and the box holds that marker
                // alone.
                valueChange = true;
                if (startsWithSymbol != '\0' && endsWithSymbol != '\0')
                {
                    textBox.Text = startsWithEnds;
                }
                else if (startsWithSymbol != '\0')
                {
                    textBox.Text = startsWithSymbol + string.Empty;
                }
                else if (endsWithSymbol != '\0')
                {
                    textBox.Text = endsWithSymbol + string.Empty;
                }
            }
        }

        /// <summary>
        /// Устанавливаем поведение для текущего текстбокса.
        /// </summary>
        /// <param name="d">Зависимый объект.</param>
        /// <param name="e">Аргументы события.</param>
        /// <returns>Возвращаем созданный класс с поведением для текстбокса.</returns>
        private static RegexBoxBehavior SetBehavior(object d, DependencyPropertyChangedEventArgs e)
        {
            // The attached properties work only on a TextBox; any other target makes this cast
            // throw.
            TextBox textBox = (TextBox)d;
            RegexBoxBehavior behavior = GetRegexBoxBehavior(d);
            // There is one behavior per box, kept in the private attached property, and Attach
            // hooks the events only when it is first created.
            if (behavior == null)
            {
                behavior = new RegexBoxBehavior(textBox);
                SetRegexBoxBehavior(d, behavior);
                behavior.Attach();
            }

            return behavior;
        }

        /// <summary>
        /// Проверка переданного символа для вывода его в текстбокс.
        /// </summary>
        /// <param name="symbol">Символ для проверки.</param>
        /// <returns>Возвращаем булевое значение.</returns>
        private bool CheckSymbolWithRightArray(char symbol)
        {
            if (rightSymbols.Any(s => CheckSymbol(symbol, s)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Проверка символа для совпадения с установленным шаблоном.
        /// </summary>
        /// <param name="checkingSymbol">Проверяемый символ,</param>
        /// <param name="checkSymbol">Символ для проверки.</param>
        /// <returns>Возвращаем булевое значение.</returns>
        private static bool CheckSymbol(char checkingSymbol, char checkSymbol)
        {
            // rightSymbols holds upper-case characters, so the ToUpper comparison is the one that
            // matches a letter typed in either case.
            if (char.ToUpper(checkingSymbol) == checkSymbol)
            {
                return true;
            }

            if (char.ToLower(checkingSymbol) == checkSymbol)
            {
                return true;
            }

            if (char.ToLower(checkingSymbol) == char.ToUpper(checkSymbol))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Проверка текста с текущим символом в начале строки.
        /// </summary>
        /// <param name="text">Текст для проверки.</param>
        /// <returns>Возвращаем булевое значение.</returns>
        private bool CheckWithStarts(string text)
        {
            char[] textArray = text.ToCharArray();
            for (int k = 0; k < textArray.Length; k++)
            {
                char s = textArray[k];
                if (!CheckSymbolWithRightArray(s))
                {
                    return false;
                }
            }

            // Every character was checked above, so this succeeds only when the start marker is
            // itself an allowed letter or digit.
            if (!char.ToUpper(text[0]).Equals(char.ToUpper(startsWithSymbol)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Получаем текст строки с начальным символом.
        /// </summary>
        /// <param name="textBox">Объект текстбокса.</param>
        /// <returns>Возвращаем строку с начальным символом.</returns>
        private string GetRigthTextWithStarts(TextBox textBox)
        {
            string textBoxText = textBox.Text;
            if (string.IsNullOrEmpty(textBoxText))
            {
                return string.Empty;
            }

            // Keeps the first character and the run of allowed characters after it. An empty
            // string comes back when the second character is outside the set. When the run ends
            // later, the run is kept whole: with allowed "AB", "#AB C" gives "#AB", as does
            // "#AB".
            char[] textArray = textBoxText.ToCharArray();
            StringBuilder sb = new StringBuilder();
            sb.Append(textArray[0]);
            for (int i = 0; i < textArray.Length - 1; i++)
            {
                if (!CheckSymbolWithRightArray(textBoxText[i + 1]))
                {
                    if (i == 0)
                    {
                        return string.Empty;
                    }

                    break;
                }

                sb.Append(textArray[i + 1]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Получаем текст строки с конечным символом.
        /// </summary>
        /// <param name="textBox">Объект текстбокса.</param>
        /// <returns>Возвращаем строку с конечным символом.</returns>
        private string GetRightTextWithEnds(TextBox textBox)
        {
            string textBoxText = textBox.Text;
            if (string.IsNullOrEmpty(textBoxText))
            {
                return string.Empty;
            }

            // Works from the end: the last character plus the allowed run before it, in original
            // order. With allowed "AB", "X AB$" gives "AB$", and "X $" gives an empty string.
            char[] textArray = textBoxText.ToCharArray();
            StringBuilder sb = new StringBuilder();
            sb.Append(textArray[textArray.Length - 1]);
            for (int i = textArray.Length - 2; i >= 0; i--)
            {
                if (!CheckSymbolWithRightArray(textBoxText[i]))
                {
                    if (i == textArray.Length - 2)
                    {
                        return string.Empty;
                    }

                    char[] textArrayRevers = sb.ToString().ToCharArray();
                    return new string(textArrayRevers.Reverse().ToArray());
                }

                sb.Append(textArray[i]);
            }

            char[] textArray2Revers = sb.ToString().ToCharArray();
            return new string(textArray2Revers.Reverse().ToArray());
        }

        /// <summary>
        /// Проверка текста с текущим символом в конце строки.
        /// </summary>
        /// <param name="text">Текст для проверки.</param>
        /// <returns>Возвращаем булевое значение.</returns>
        private bool CheckWithEnds(string text)
        {
            char[] textArray = text.ToCharArray();
            for (int k = 0; k < textArray.Length; k++)
            {
                char s = textArray[k];
                if (!CheckSymbolWithRightArray(s))
                {
                    return false;
                }
            }

            // Every character was checked above, so this succeeds only when the end marker is
            // itself an allowed letter or digit.
            if (!char.ToUpper(text[text.Length - 1]).Equals(char.ToUpper(endsWithSymbol)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Проверка текстбокса.
        /// </summary>
        /// <param name="textBox">Обхект текстбокса.</param>
        private void CheckTextBox(TextBox textBox)
        {
            int selectionStart = textBox.SelectionStart;
            string text = textBox.Text;
            // Contains is case-sensitive, so only upper-case allowed characters count here.
            if (rightSymbols.Any(s => text.Contains(s.ToString())))
            {
                if (endsWithSymbol == '\0' && startsWithSymbol == '\0')
                {
                    // With no marker set, any text holding an allowed character is cleared.
                    textBox.Text = string.Empty;
                    return;
                }

                if (endsWithSymbol == '\0')
                {
                    string rigthTextWithStarts = GetRigthTextWithStarts(textBox);
                    // With only a start marker, the result is the kept prefix plus a trailing
                    // space, or the marker and a space when the prefix is one character long.
                    textBox.Text = rigthTextWithStarts.Length == 1 ? startsWithSymbol.ToString() + " " : rigthTextWithStarts + " ";
                    return;
                }

                if (startsWithSymbol == '\0')
                {
                    string rightTextWithEnds = GetRightTextWithEnds(textBox);
                    // With only an end marker, this works the other way round, with a leading
                    // space.
                    textBox.Text = rightTextWithEnds.Length == 1 ? " " + endsWithSymbol.ToString() : " " + rightTextWithEnds;
                    return;
                }
            }

            // When both markers are set, or the text holds no allowed character, the text is
            // rebuilt by GetRightText. An empty result is replaced by the end marker alone, when
            // one is set.
            string newText = GetRightText(textBox.Text);
            textBox.Text = newText == "" ? (endsWithSymbol == '\0' ? string.Empty : endsWithSymbol.ToString()) : newText;
            textChange = false;
            // Assigning Text moved the caret, so the earlier position is put back.
            textBox.SelectionStart = selectionStart;
        }

        /// <summary>
        /// Получаем правильный текст на основании регулярного выражения.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <returns>Возвращаем измененную строку.</returns>
        private string GetRightText(string text)
        {
            List<char> listSymbols = new List<char>();
            // Once an allowed character is seen, oldValidText becomes the whole input, so any
            // later return of oldValidText gives the input back unchanged. If a rejected character
            // comes first, the value from an earlier call is returned instead, which is null until
            // one has been stored.
            for (int i = 0; i < text.Length; i++)
            {
                char s = text[i];

                // Если символ является коректным и подходит под условия регулярного выражения
                if (CheckSymbolWithRightArray(s))
                {
                    // если текст прошел проверку
                    oldValidText = text;
                    if (i == 0)
                    {
                        if (startsWithSymbol != '\0' && text.Length > 1)
                        {
                            // An allowed first character that is not the start marker gets the
                            // start marker put in front of it.
                            if (char.ToUpper(s) != startsWithSymbol)
                            {
                                //  Если первый символ не соответсвует начальному символу и на первом месте стоит символ, подходящий под шаблон.
                                listSymbols.Add(startsWithSymbol);
                            }

                            listSymbols.Add(char.ToUpper(s));
                            if (text.Length >= 3)
                            {
                                // Takes index 2 up to, but not including, the last character:
                                // "XYZW" gives "Z".
                                string str = text.Substring(2, text.Length - 3);
                                for (int k = 0; k < str.Length; k++)
                                {
                                    char replaceChar = str[k];
                                    if (!CheckSymbolWithRightArray(replaceChar))
                                    {
                                        return oldValidText;
                                    }

                                    listSymbols.Add(char.ToUpper(replaceChar));
                                }
                            }
                        }
                        else
                        {
                            listSymbols.Add(char.ToUpper(s));
                            if (text.Length > 1)
                            {
                                string str = text.Substring(1, text.Length - 1);
                                for (int k = 0; k < str.Length; k++)
                                {
                                    char replaceChar = str[k];
                                    if (!CheckSymbolWithRightArray(replaceChar))
                                    {
                                        return oldValidText;
                                    }

                                    listSymbols.Add(char.ToUpper(replaceChar));
                                }
                            }

                            return new string(listSymbols.ToArray());
                        }
                    }
                    else if (i == 1)
                    {
                        // Пометка, если текст начинать и заканчивать одним и тем же символом.
                        bool sameSymbols = startsWithSymbol == endsWithSymbol;
                        // sameSymbols is also true when neither marker is set, since both are
                        // '\0'.
                        if (sameSymbols && i == 1)
                        {
                            if (text.Length == 2)
                            {
                                listSymbols.Add(char.ToUpper(s));
                                listSymbols.Add(endsWithSymbol);
                            }
                            else
                            {
                                listSymbols.Add(char.ToUpper(s));
                            }
                        }
                        else if (!sameSymbols && i == 1 && text.Length == 2)
                        {
                            listSymbols.Add(char.ToUpper(s));
                            if (endsWithSymbol != '\0')
                            {
                                listSymbols.Add(endsWithSymbol);
                            }
                        }
                        else
                        {
                            listSymbols.Add(char.ToUpper(s));
                        }
                    }
                    else
                    {
                        listSymbols.Add(char.ToUpper(s));
                    }
                }
                else if (endsWithSymbol != '\0' && i == text.Length - 1 && char.ToUpper(s) == endsWithSymbol)
                {
                    listSymbols.Add(endsWithSymbol);
                }
                else
                {
                    return oldValidText;
                }
            }

            return new string(listSymbols.ToArray());
        }

        /// <summary>
        /// Получаем поведение для текущего текстбокса.
        /// </summary>
        /// <param name="obj">Объект текстбокса.</param>
        /// <returns>Возращаем поведение текстбокса.</returns>
        private static RegexBoxBehavior GetRegexBoxBehavior(object obj)
        {
            return (RegexBoxBehavior)(obj as DependencyObject).GetValue(regexBoxBehaviorProperty);
        }

        /// <summary>
        /// Устанавливаем поведение для текстбокса.
        /// </summary>
        /// <param name="obj">Объект текстбокса.</param>
        /// <param name="value">Поведение текстбокса.</param>
        private static void SetRegexBoxBehavior(object obj, object value)
        {
            (obj as DependencyObject).SetValue(regexBoxBehaviorProperty, value);
        }

        /// <summary>
        /// Метод подключает логику с текущим текстбоксом и начинает проверку в зависимости от настроек.
        /// </summary>
        private void Attach()
        {
            // Only the letters and digits of the pattern are kept. They are deduplicated
            // regardless of case, upper-cased and sorted by char code, and the pattern is never
            // evaluated as a regular expression. For "^[a-c]{2}\d$" the allowed set is "2ACD": the
            // range, the quantifier and the escape are lost, and the 'd' of "\d" becomes the
            // letter D.
            char[] templateCharArray = template.ToCharArray();
            List<char> charList = new List<char>();

            // Удаление лишних символов из регулярного выражения.
            for (int i = 0; i < templateCharArray.Length; i++)
            {
                char s = templateCharArray[i];
                if (char.IsLetterOrDigit(s))
                {
                    if (!charList.Any(s1 =>
                    {
                        if (char.ToUpper(s1) == char.ToUpper(s))
                        {
                            return true;
                        }

                        if (char.ToLower(s1) == char.ToUpper(s))
                        {
                            return true;
                        }

                        return char.ToLower(s1) == char.ToLower(s);
                    }))
                    {
                        charList.Add(char.ToUpper(s));
                    }
                }
            }

            // Сортировка массива в порядке возрастания
            charList.Sort((x, y) =>
            {
                return x.CompareTo(y);
            });
            rightSymbols = charList.ToArray();
            mTextBox.PreviewTextInput += KeyDown;
            DataObject.AddPastingHandler(mTextBox, Pasting);
            mTextBox.TextChanged += TextChanged;
            mTextBox.LostFocus += LostFocus;
            // Typed letters arrive upper-case, matching the upper-case allowed set; text assigned
            // in code is not converted.
            mTextBox.CharacterCasing = CharacterCasing.Upper;
            mTextBox.ContextMenu = null;
            // With an empty allowed set the box stays read-only, as the constructor left it.
            mTextBox.IsReadOnly = rightSymbols.Length == 0;
        }

        /// <summary>
        /// Метод отключает логику от текущего текстбокса.
        /// </summary>
        private void Detach()
        {
            // Only the event handlers are removed; casing, context menu and read-only state stay
            // as Attach set them.
            mTextBox.PreviewTextInput -= KeyDown;
            DataObject.RemovePastingHandler(mTextBox, Pasting);
            mTextBox.TextChanged -= TextChanged;
            mTextBox.LostFocus -= LostFocus;
        }
    }
}
