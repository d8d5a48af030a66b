/*
 * Keeps a TextBox's text in a fixed coordinate layout of digit cells separated by °, ', '.' and "
 * marks, and exposes attached Value, FormatDegree and FormatSide properties whose changes all
 * raise the ValueChanged routed event. One behaviour instance per box is kept in a private
 * attached property; Attach hooks TextChanged, PreviewKeyDown and pasting, and Detach unhooks
 * them. keyDown blocks the default editing of every key it sees except Tab, and in most paths
 * overwrites cells in place or with spaces so the separators keep their positions. The Convert
 * helpers shift or blank characters when a typed degree, minute or second needs adjusting. Static
 * helpers parse the text into decimal degrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Globalization;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// Class is responsible of input the coordinate to the textbox in different formats of the coordinate. 
    /// </summary>
    public sealed class CoordinateBoxBehavior
    {
        #region Fields

        /// <summary>
        /// Layout string chosen by SetTemplateAndPattern: degree, minute and decimal second cells
        /// for DMS, or degree and decimal minute cells for any other format.
        /// </summary>
        private string template;
        private KeyConverter keyConverter;
        /// <summary>
        /// Current culture's decimal separator string, refreshed each time SetTemplateAndPattern
        /// runs.
        /// </summary>
        private string separator;
        /// <summary>
        /// The TextBox which is the target of the labeling action.
        /// </summary>
        private TextBox m_TextBox = null;
        private bool valueChanging = false; // изменяется значение ValueProperty
        private bool textChanging = false;  // изменяется значение textBox.Text

        #region Dependency Properties Registration

        /// <summary>
        /// Attached double with no explicit default, so it reads 0.0 until set; every change, from
        /// code or binding, goes through OnValueChanged and raises ValueChanged.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof(double), typeof(CoordinateBoxBehavior),
        new UIPropertyMetadata(new PropertyChangedCallback(OnValueChanged)));

        /// <summary>
        /// Defaults to DMS; SetTemplateAndPattern and the Left-arrow handling read it to pick the
        /// layout and the first caret cell.
        /// </summary>
        public static readonly DependencyProperty FormatDegreeProperty = DependencyProperty.RegisterAttached("FormatDegree", typeof(FormatsDegree),
            typeof(CoordinateBoxBehavior), new PropertyMetadata(FormatsDegree.DMS, new PropertyChangedCallback(OnFormatDegreeChanged)));

        /// <summary>
        /// Defaults to Undefine; a change only raises ValueChanged.
        /// </summary>
        public static readonly DependencyProperty FormatSideProperty = DependencyProperty.RegisterAttached("FormatSide", typeof(FormatsSide),
            typeof(CoordinateBoxBehavior), new PropertyMetadata(FormatsSide.Undefine, new PropertyChangedCallback(OnFormatSideChanged)));

        /// <summary>
        /// ValueChanged Event
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent =
       EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(CoordinateBoxBehavior));
        #endregion

        #region Frequently used hash tables

        /// <summary>
        /// Digit keys from the top row and from the numeric keypad.
        /// </summary>
        private HashSet<Key> numbers = new HashSet<Key>
        {
            Key.D0, Key.D1, Key.D2, Key.D3, Key.D4, Key.D5, Key.D6, Key.D7, Key.D8, Key.D9,
            Key.NumPad0, Key.NumPad1, Key.NumPad2, Key.NumPad3, Key.NumPad4, Key.NumPad5, Key.NumPad6, Key.NumPad7, Key.NumPad8, Key.NumPad9
        };

        private HashSet<Key> navigation = new HashSet<Key>    // delete, backspace, tab, arrows
        {
            Key.Delete, Key.Back, Key.Tab, Key.Down, Key.Up, Key.Right, Key.Left
        };
        
        private HashSet<Key> modification = new HashSet<Key>    // delete, backspace, tab
        {
            Key.Delete, Key.Back, Key.Tab
        };

        #endregion

        #region private attached CoordinateBoxBehaviorProperty & Getter/Setter
        
        /// <summary>
        /// Holds one behaviour instance per TextBox, so the instance fields (mask, flags)
        /// are per box.
        /// </summary>
        private static readonly DependencyProperty CoordinateBoxBehaviorProperty =
            DependencyProperty.RegisterAttached("CoordinateBoxBehavior", typeof(CoordinateBoxBehavior),
            typeof(CoordinateBoxBehavior), new UIPropertyMetadata(null));

        /// <summary>
        /// Only stores the box; no handler is hooked until Attach runs on this instance.
        /// </summary>
        private CoordinateBoxBehavior(TextBox textBox)// constructor with parameter textbox
        {
            this.m_TextBox = textBox;
        }

        #endregion

        #endregion

        #region Getter & Setter
        #region ValueProperty

        public static double GetValue(TextBox obj)
        {
            // Works only on a TextBox; the unboxing cast expects the stored double.
            return (double)obj.GetValue(ValueProperty);
        }

        public static void SetValue(TextBox obj, double value)
        {
            obj.SetValue(ValueProperty, value);
        }

        #endregion

        #region FormatofDegreeProperty

        public static FormatsDegree GetFormatDegree(TextBox obj)
        {
            // Returns DMS when the property was never set on this box.
            return (FormatsDegree)obj.GetValue(FormatDegreeProperty);
        }

        public static void SetFormatDegree(TextBox obj, FormatsDegree value)
        {
            obj.SetValue(FormatDegreeProperty, value);
        }

        #endregion

        #region FormatofSideProperty

        public static FormatsSide GetFormatSide(TextBox obj)
        {
            return (FormatsSide)obj.GetValue(FormatSideProperty);
        }

        public static void SetFormatSide(TextBox obj, FormatsSide value)
        {
            obj.SetValue(FormatSideProperty, value);
        }

        #endregion

        /// <summary>
        /// Silently does nothing when the object is not a UIElement, because routed handlers can
        /// only be added to UIElements.
        /// </summary>
        public static void AddValueChangedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            UIElement uie = d as UIElement;

            if (uie != null)
            {
                uie.AddHandler(ValueChangedEvent, handler);
            }
        }

        public static void RemoveValueChangedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            UIElement uie = d as UIElement;

            if (uie != null)
            {
                uie.RemoveHandler(ValueChangedEvent, handler);
            }
        }

        private static CoordinateBoxBehavior GetCoordinateBoxBehavior(object obj)
        {
            // Throws InvalidCastException when obj is not a TextBox, and returns null when no
            // behaviour was stored on the box.
            return (CoordinateBoxBehavior)((TextBox)obj).GetValue(CoordinateBoxBehaviorProperty);
        }

        private static void SetCoordinateBoxBehavior(object obj, object value)
        {
            ((TextBox)obj).SetValue(CoordinateBoxBehaviorProperty, value);
        }
        #endregion

        #region Private section functions

        /// <summary>
        /// Set the template for current format of coordinate
        /// </summary>
        /// <param name="textbox"></param>
        private void SetTemplateAndPattern(TextBox textbox)
        {
            // A null box leaves both template and separator unchanged.
            if (textbox == null) return;
            // Every format other than DMS, including D, gets the second, shorter layout.
            if (CoordinateBoxBehavior.GetFormatDegree(textbox) == FormatsDegree.DMS)
            {
                template = "  °   '    .   \" ";
            }
            else
            {
                template = "  °    .   ' ";
            }
            // The whole separator string is stored; GMSToDec3 reads only its first character.
            separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }
        /// <summary>
        /// Attached textbox of the class object
        /// </summary>
        private void Attach()
        {
            // The handlers are instance methods, so Detach must be called on this same instance to
            // remove them.
            m_TextBox.TextChanged += m_TextBox_TextChanged;
            m_TextBox.PreviewKeyDown += keyDown;
            DataObject.AddPastingHandler(m_TextBox, Pasting);
        }

        private void Detach()
        {
            m_TextBox.TextChanged -= m_TextBox_TextChanged;
            m_TextBox.PreviewKeyDown -= keyDown;
            DataObject.RemovePastingHandler(m_TextBox, Pasting);
        }
        /// <summary>
        /// Marks the text as changed by the user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every programmatic Text write in keyDown and Pasting also arrives here, because
            // neither flag is set before those writes.
            if (this.valueChanging || this.textChanging)    // если значение меняется программно, то никакие действия не предпринимаем
                return;

            // Once set, later TextChanged events return at the check above; none of the code here
            // clears the flag again.
            this.textChanging = true;   // пишем в поле текст, которого нет в ValueProperty
        }
        /// <summary>
        /// Function in which controlled and formated the input text (numbers only)
        /// and ability to use numpad
        /// </summary>
        private void keyDown(object sender, KeyEventArgs e)
        {
            // Disable space
            if (e.Key == Key.Space)
            {
                // Blanks are the empty-cell filler of the layout, so a typed space would shift the
                // text and is suppressed.
                e.Handled = true;
                return;
            }

            // The cast assumes the handler is attached only to a TextBox.
            TextBox textBox = (TextBox)sender;
            int pos = textBox.CaretIndex;
            // This local converter hides the field of the same name.
            var keyConverter = new System.Windows.Input.KeyConverter();

            // 'X' marks that no digit key was pressed yet.
            char digit = 'X';
            // KeyConverter names keypad keys like "NumPad7", so index 6 holds the digit; top-row
            // keys are named like "D7", so index 1 holds it.
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                digit = keyConverter.ConvertToString(e.Key)[6];
            else if (e.Key >= Key.D0 && e.Key <= Key.D9)
                digit = e.Key.ToString()[1];
            else if ((modification.Contains(e.Key)) || (navigation.Contains(e.Key)) || digit != 'X')
            {
                // Delete overwrites the cell at the caret with a space instead of removing it, so
                // Text.Length and every separator position stay the same.
                if (e.Key == Key.Delete)
                {
                    // A caret at the end of the text has no cell to clear, so the key is only
                    // swallowed.
                    if (pos >= 0 && pos < textBox.Text.Length)
                    {
                        if (textBox.SelectionLength == 0)
                        {
                            // The marks ' and ° cannot be cleared by Delete; the key is swallowed
                            // instead.
                            if (textBox.Text[pos] != '\'' && textBox.Text[pos] != '°')
                            {
                                // Remove then Insert keeps the length: "12°" with the caret at 0
                                // becomes " 2°", and the new blank is then selected; each
                                // assignment raises TextChanged.
                                textBox.Text = textBox.Text.Remove(pos, 1);
                                textBox.Text = textBox.Text.Insert(pos, " ");
                                textBox.SelectionStart = pos;
                                textBox.SelectionLength = 1;
                            }
                            else
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                        else
                        {
                            // With a selection the key is still handled, so the selected text is
                            // not deleted.
                            textBox.SelectionStart = pos;
                        }
                        e.Handled = true;
                        return;
                    }
                    e.Handled = true;
                    return;
                }
                else if (e.Key == Key.Back)
                {
                    // Backspace needs a character before the caret and a caret short of the end,
                    // so it does nothing at either end of the text.
                    if (pos > 0 && pos < textBox.Text.Length)
                    {
                        if (textBox.SelectionLength == 0)
                        {
                            // A ', '.', space or ° before the caret stops Backspace, so the marks
                            // and already-empty cells are kept.
                            if (textBox.Text[pos - 1] != '\'' && textBox.Text[pos - 1] != '.' && textBox.Text[pos - 1] != ' ' && textBox.Text[pos - 1] != '°')
                            {
                                // Clears the cell before the caret: "12°" with the caret at 2
                                // becomes "1 °" and the caret moves to 1.
                                textBox.SelectionStart = pos - 1;
                                textBox.Text = textBox.Text.Remove(pos - 1, 1);
                                textBox.Text = textBox.Text.Insert(pos - 1, " ");
                                textBox.SelectionStart = pos - 1;
                            }
                            else
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                        else
                        {
                            // With a selection the key is handled and the text is left as it is.
                            textBox.SelectionStart = pos;
                        }
                        e.Handled = true;
                        return;
                    }
                    e.Handled = true;
                    return;
                }
                else if (e.Key == Key.Tab)
                {
                    // Tab returns without setting Handled, so WPF still moves focus out of the
                    // box.
                    return;
                }
                else if (e.Key == Key.Left)
                {
                    // Left moves only when the caret is strictly inside the text; at 0 or at the
                    // end the key is just swallowed.
                    if (pos > 0 && pos < textBox.Text.Length)
                    {
                        // Walks pos back over marks and blanks: in "12°34" with the caret at 3,
                        // '°' is skipped and the caret lands at 2, right after the '2'.
                        while (pos - 1 > 0 && (textBox.Text[pos - 1] == '\'' || textBox.Text[pos - 1] == '.' || textBox.Text[pos - 1] == ' ' || textBox.Text[pos - 1] == '°'))
                            pos--;
                        // When the walk reaches index 1, the caret is put at a fixed start cell, 2
                        // for DMS and 1 for the other formats.
                        if (pos - 1 == 0)
                            textBox.SelectionStart = GetFormatDegree(textBox) == FormatsDegree.DMS ? 2 : 1;
                        else
                            textBox.SelectionStart = pos;
                    }
                }
                else if (e.Key == Key.Right)
                {
                    // Right needs at least one character after the caret, so it does nothing on
                    // the last cell or at the end.
                    if (pos >= 0 && pos + 1 < textBox.Text.Length)
                    {
                        // Walks pos forward over marks and blanks: in "12°34" with the caret at 1,
                        // '°' is skipped and the caret lands at 3, before the '3'.
                        while (pos+1 < textBox.Text.Length && (textBox.Text[pos+1] == '\'' || textBox.Text[pos+1] == '.' || textBox.Text[pos+1] == ' ' || textBox.Text[pos+1] == '°'))
                            pos++;
                        if (pos == textBox.Text.Length)
                            textBox.SelectionStart = textBox.Text.Length;
                        else
                            textBox.SelectionStart = pos + 1;
                    }
                }

                // Every navigation and modification key ends here handled, so the built-in caret
                // movement and editing never run for them.
                e.Handled = true;
                return;
            }
            else
            {
                // Letters, punctuation and any other key that is not a digit are swallowed.
                e.Handled = true;
                return;
            }

            // sequence replacing values in textbox
            char[] outText = textBox.Text.ToCharArray();
            // Digits cannot be appended past the last cell, so the text length stays fixed.
            if (pos >= textBox.Text.Length)
            {
                e.Handled = true;
                return;
            }
            // The caret sits on a mark cell rather than on a blank or a digit.
            if (!Regex.IsMatch(textBox.Text[pos].ToString(), @"[\s\d]"))
            {
                // The digit goes to the next blank or digit cell after the mark: in "12°34" with
                // the caret at 2, typing 5 gives "12°54" and the caret moves to 4.
                if (pos + 1 < textBox.Text.Length)
                {
                    // The scan has no end check, so a space or digit cell must follow the mark or
                    // the indexing throws.
                    pos = textBox.CaretIndex + 1;
                    while (!Regex.IsMatch(textBox.Text[pos].ToString(), @"[\s\d]")) pos++;
                    outText[pos] = digit;
                    textBox.Text = new string(outText);
                    textBox.SelectionStart = pos + 1;
                }
                else
                    textBox.Text = new string(outText);

                // When the mark is the last character, the text is written back unchanged and the
                // digit is dropped.
                e.Handled = true;
                return;
            }

            // Pattern for the degree and decimal minute layout; without braces, the three else-if
            // arms below bind to the inner if, so they all depend on this test.
            if (Regex.IsMatch(textBox.Text[pos].ToString(), @"(\s{2})°(\s{2})\.(\s{3})'(\s)"))
                if ((textBox.Text[pos] == ' ') && (textBox.Text[pos + 1] == ' '))
                {
                    // Digits 4 to 9 set Handled but still fall through to the text write and the
                    // caret move; 0 to 3 blank the last character.
                    if (digit >= '4' && digit <= '9')
                        e.Handled = true;
                    else if (digit == '9')
                        outText = ZeroConvertDegree(textBox.Text).ToCharArray();
                    else if (digit >= '0' && digit <= '3')
                        outText = FirstConvertDegree(textBox.Text).ToCharArray();
                    // The caret is put at a fixed index 3 after this write.
                    textBox.Text = new string(outText);
                    textBox.CaretIndex = 3;
                    e.Handled = true;
                    return;
                }
                else if (textBox.Text[pos + 1] == ' ' && textBox.Text[pos] != ' ')
                {
                    // A digit at pos followed by a blank fills that blank: "1 " with pos 0 and
                    // digit 2 gives "12", and the caret moves to 2.
                    outText[pos + 1] = digit;
                    textBox.Text = new string(outText);
                    textBox.SelectionStart = pos + 2;
                    e.Handled = true;
                    return;
                }
                else if (textBox.Text[pos + 1] != ' ')
                {
                    // When both cells hold digits, the digit overwrites pos; then the text is
                    // shifted left for 4 to 9, or its last character is blanked for 0 to 3, and
                    // the caret goes to the next-to-last index.
                    outText[pos] = digit;
                    if (digit >= '4' && digit <= '9')
                        outText = ZeroConvertDegree(new string(outText)).ToCharArray();
                    else if (digit == '9')
                        outText = ZeroConvertDegree(new string(outText)).ToCharArray();
                    else if (digit >= '0' && digit <= '3')
                        outText = FirstConvertDegree(new string(outText)).ToCharArray();
                    textBox.Text = new string(outText);
                    textBox.SelectionStart = textBox.Text.Length - 1;
                    e.Handled = true;
                    return;
                }

            // contolled value >= 60 if format is DMS
            if (Regex.IsMatch(textBox.Text[pos].ToString(), @"(\s{3})'(\s{3})\.(\s{3})\""(\s)"))
            {
                // Pattern for the DMS seconds area; two blank cells only set Handled with no
                // return, so the key goes on to the tests below.
                if ((textBox.Text[pos] == ' ') && (textBox.Text[pos + 1] == ' '))
                    e.Handled = true;
                else if (textBox.Text[pos + 1] == ' ' && textBox.Text[pos] != ' ')
                {
                    outText[pos + 1] = digit;
                    textBox.Text = new string(outText);
                    textBox.SelectionStart = pos + 2;
                    e.Handled = true;
                    return;
                }
                else if (textBox.Text[pos + 1] != ' ')
                {
                    // Digits 6 to 9 go to the minute carry and others to the second clearing; the
                    // typed digit itself is not written into outText in this arm.
                    if (digit >= '6' && digit <= '9')
                        outText = ConvertMinuteDMS(new string(outText), pos).ToCharArray();
                    else
                        outText = ConvertSecondDMS(new string(outText), pos).ToCharArray();
                    textBox.Text = new string(outText);
                    // The caret moves two cells past pos.
                    textBox.CaretIndex = pos + 2;
                    e.Handled = true;
                    return;
                }
            }
            // contolled value >= 60 if format is DM
            if (Regex.IsMatch(textBox.Text[pos].ToString(), @"(\s{3})'\s\s"))
            {
                // Digits 6 to 9 only set Handled, yet the unchanged text is still written back and
                // the caret is put at 8; 0 to 5 are written at pos.
                if ((textBox.Text[pos] == ' ') && (textBox.Text[pos + 1] == ' '))
                {
                    if (digit >= '6' && digit <= '9')
                        e.Handled = true;
                    else if (digit == '6')
                        outText = ConvertMinuteDM(new string(outText), pos).ToCharArray();
                    else if (digit >= '0' && digit <= '5')
                        outText[pos] = digit;
                    textBox.Text = new string(outText);
                    textBox.CaretIndex = 8;
                    e.Handled = true;
                    return;
                }
                else if (textBox.Text[pos + 1] == ' ' && textBox.Text[pos] != ' ')
                {
                    outText[pos + 1] = digit;
                    textBox.Text = new string(outText);
                    textBox.CaretIndex = pos + 2;
                    e.Handled = true;
                    return;
                }
                else if (textBox.Text[pos + 1] != ' ')
                {
                    // Digits 6 to 9 are written and then checked for a minute carry by
                    // ConvertMinuteDM.
                    outText[pos] = digit;
                    if (digit >= '6' && digit <= '9')
                        outText = ConvertMinuteDM(new string(outText), pos).ToCharArray();
                    else
                        outText[pos] = digit;
                    textBox.Text = new string(outText);
                    textBox.SelectionStart = textBox.Text.Length - 1;
                    e.Handled = true;
                    return;
                }
            }
            // Pattern for the layout with three cells before the decimal point.
            if (Regex.IsMatch(textBox.Text[pos].ToString(), @"(\s{2})°(\s{3})\.(\s{3})'(\s)"))
            {
                if ((textBox.Text[pos] == ' ') && (textBox.Text[pos + 1] == ' '))
                {
                    // Two blank cells: the text shifts left by one, the digit goes to pos+1 and
                    // the caret is put at 4.
                    outText = ZeroConvertDegreeD(new string(outText)).ToCharArray();
                    outText[pos + 1] = digit;
                    textBox.Text = new string(outText);
                    textBox.SelectionStart = 4;
                    e.Handled = true;
                    return;
                }
                else if (textBox.Text[pos + 1] == ' ' && textBox.Text[pos] != ' ')
                {
                    outText[pos + 1] = digit;
                    textBox.Text = new string(outText);
                    textBox.SelectionStart = pos + 2;
                    e.Handled = true;
                    return;
                }
                else if (textBox.Text[pos + 1] != ' ')
                {
                    // Digits 4 to 9 shift the text left and 0 to 3 blank its last character; the
                    // typed digit is not written in either case.
                    if (digit >= '4' && digit <= '9')
                        outText = ZeroConvertDegreeD(new string(outText)).ToCharArray();
                    else if (digit >= '0' && digit <= '3')
                        outText = FirstConvertDegreeD(new string(outText)).ToCharArray();
                    else
                        outText[pos] = digit;
                    textBox.Text = new string(outText);
                    textBox.SelectionStart = textBox.Text.Length - 1;
                    e.Handled = true;
                    return;
                }
            }
            if (Regex.IsMatch(textBox.Text[pos].ToString(), @"(\s{3})'\s\s"))
            {
                // Writes the digit, forces an apostrophe at index 10 and puts the caret at 11, so
                // the text must be longer than 10 characters.
                outText[pos] = digit;
                outText[10] = '\'';
                textBox.Text = new string(outText);
                textBox.CaretIndex = 11;
                e.Handled = true;
                return;
            }
            // A digit that no arm above used is swallowed, so the default TextBox insertion never
            // runs for it.
            e.Handled = true;
            return;
        }
        /// <summary>
        /// Controlled the pasting in textbox
        /// </summary>
        private void Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Pasted text is taken only in D format, where the whole box text is replaced with the
            // clipboard string by hand. The paste command itself is always cancelled, so DMS and DM
            // boxes can only be filled by keystrokes.
            if (e.DataObject.GetDataPresent(typeof(String)) && CoordinateBoxBehavior.GetFormatDegree(m_TextBox) == FormatsDegree.D)
            {
                // The clipboard string replaces the whole text and is not checked against the
                // layout here.
                String text = (String)e.DataObject.GetData(typeof(String));
                m_TextBox.Text = text;
                // Set after the write so the flag is true even when valueChanging made the
                // TextChanged handler return early.
                textChanging = true;
            }
            e.CancelCommand();
        }		
        /// <summary>
        /// Change handler for the Numbers. Propagate value of object
        /// </summary>
        private static void OnValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            // The event uses Direct routing, so only handlers added on this element through
            // AddValueChangedHandler receive it.
            UIElement uie = d as UIElement;

            if (uie != null)
            {
                uie.RaiseEvent(new RoutedEventArgs(ValueChangedEvent, uie));
            }
        }
        /// <summary>
        /// Raises ValueChanged when the degree format changes
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnFormatDegreeChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            // The same ValueChanged event is raised for value and format changes, so handlers
            // cannot tell from the arguments which property changed.
            UIElement uie = d as UIElement;

            if (uie != null)
            {
                uie.RaiseEvent(new RoutedEventArgs(ValueChangedEvent, uie));
            }
        }		
        /// <summary>
        /// Appends the digits of the textbox text to the value
        /// </summary>
        /// <param name="textbox"></param>
        /// <param name="value"></param>
        private static void GetNumber(object textbox, ref string value)
        {
            // Reads four 3-character slices and strips blanks and one mark from each, so the text
            // must have at least 12 characters: "12°34'56.78\"" appends "12345678" to value.
            value += ((TextBox)textbox).Text.Substring(0, 3).Replace(" ", "").Replace("°", "");
            value += ((TextBox)textbox).Text.Substring(3, 3).Replace(" ", "").Replace("'", "");
            value += ((TextBox)textbox).Text.Substring(6, 3).Replace(" ", "").Replace(".", "");
            value += ((TextBox)textbox).Text.Substring(9, 3).Replace(" ", "").Replace("\"", "");
        }
        /// <summary>
        /// Raises ValueChanged when the side format changes
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnFormatSideChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            // A side change is reported through the same ValueChanged event as value changes.
            UIElement uie = d as UIElement;

            if (uie != null)
            {
                uie.RaiseEvent(new RoutedEventArgs(ValueChangedEvent, uie));
            }
        }
        /// <summary>
        /// Conversion of the entered variable on the fly is for textbox DMS if by the error of the entered degree
        /// was the value "0". Conversion is performed to the left
        /// </summary>
        /// <param name="outText"></param>
        private string ZeroConvertDegree(string outText)
        {
            // Drops the first character and pads the end with a space, so the length is kept: "01°
            // " becomes "1°  ".
            outText = outText.Remove(0, 1);
            return outText += " ";
        }

        /// <summary>
        /// Update text if degree is 1, 2,3 but if minute is 6 - 9
        /// </summary>
        /// <param name="outText"></param>
        private string FirstConvertDegree(string outText)
        {
            // Replaces the last character with a space: "12°7" becomes "12° "; an empty string
            // makes Remove throw.
            outText = outText.Remove(outText.Length - 1, 1);
            return outText += " ";
        }
        /// <summary>
        /// Carries seconds of 60 and more over into the minutes
        /// </summary>
        /// <param name="outText"></param>
        /// <param name="pos"></param>
        private string ConvertMinuteDMS(string outText, int pos)
        {
            // Builds the seconds number with index 7 as the tens digit and index 6 as the units;
            // Convert.ToInt32 throws FormatException if either is not a digit.
            var tempSec = outText[7].ToString() + outText[6].ToString();
            // Minutes are read the same way, with index 4 as the tens digit and index 3 as the
            // units.
            var tempMin = outText[4].ToString() + outText[3].ToString();

            // Example: index 6 '2' and index 7 '6' give "62", which triggers the carry.
            if (Convert.ToInt32(tempSec) >= 60)
            {
                // Both second characters are dropped rather than reduced by 60.
                outText = outText.Remove(7, 1);
                outText = outText.Remove(6, 1);
                var temp = Convert.ToInt32(tempMin) + 1;
                // Inserts at 4 before inserting at 3, so the second insert pushes the first one
                // right; temp must have two digits or indexing its string throws.
                outText = outText.Insert(4, temp.ToString()[1].ToString());
                outText = outText.Insert(3, temp.ToString()[0].ToString());
                // Blanks the last character after the two removals and two inserts have kept the
                // length.
                outText = FirstConvertDegreeD(outText);
            }
            return outText;
        }
        /// <summary>
        /// Clears the second at the position and carries the overflow into the minutes
        /// </summary>
        /// <param name="outText"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        private string ConvertSecondDMS(string outText, int pos)
        {
            // Net effect: the character at pos+1 is removed, two spaces are put at pos, and the
            // old character at pos moves to pos+2, so the text grows by one.
            outText = outText.Remove(pos + 1, 1);
            outText = outText.Insert(pos, " ");
            outText = outText.Insert(pos + 1, " ");
            return ConvertMinuteDMS(outText, pos);
        }
        /// <summary>
        /// Update text if minute >= 60
        /// </summary>
        /// <param name="outText"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        private string ConvertMinuteDM(string outText, int pos)
        {
            outText = outText.Remove(pos + 1, 1);
            outText = outText.Insert(pos, " ");
            outText = outText.Insert(pos + 1, " ");
            // After blanking, the minutes are read with index 4 as the tens digit and index 3 as
            // the units, for example "72".
            string tempA = outText[4].ToString() + outText[3].ToString();
            var temp = Convert.ToInt32(tempA);
            if (Convert.ToInt32(temp) >= 60)
            {
                outText = outText.Remove(4, 1);
                outText = outText.Remove(3, 1);
                outText = outText.Insert(4, "0");
                // Subtracting 48, the code of '0', turns the character at index 2 into its digit
                // value; that value plus one is inserted at 3, for example '4' gives "5".
                outText = outText.Insert(3, (Convert.ToInt32(outText[2] - 48) + 1).ToString());
                outText = FirstConvertDegreeD(outText);
            }
            return outText;
        }
        /// <summary>
        /// Shifts the text one position to the left
        /// </summary>
        /// <param name="outText"></param>
        private string ZeroConvertDegreeD(string outText)
        {
            // Same left shift as ZeroConvertDegree.
            outText = outText.Remove(0, 1);
            return outText += " ";
        }
        /// <summary>
        /// Replaces the last character of the text with a space
        /// </summary>
        /// <param name="outText"></param>
        private string FirstConvertDegreeD(string outText)
        {
            // Same last-character blanking as FirstConvertDegree.
            outText = outText.Remove(outText.Length - 1, 1);
            return outText += " ";
        }
        /// <summary>
        /// Converting geographical coordinate of the entered format to other
        /// </summary>
        private static void ConvertDegree(object lat, object lon, object format, out double dLat, out double dLon)
        {
            // Both outputs stay 0 unless one of the two format pairs below matches.
            dLat = 0;
            dLon = 0;

            double decLat, decLon;

            // Conversion is skipped when either box holds one of these two literal texts.
            if (((TextBox)lat).Text != "    °    .   '" && ((TextBox)lon).Text != "    °    .   '" &&
                ((TextBox)lat).Text != "   °    '     .    \"" && ((TextBox)lon).Text != "   °    '     .    \"")
            {
                // Both boxes are parsed with GMSToDec3, so both need digits in their first three
                // slices.
                decLat = GMSToDec3(((TextBox)lat).Text);
                decLon = GMSToDec3(((TextBox)lon).Text);

                // Only the lat box's format is checked; the lon box's format is not read.
                if (CoordinateBoxBehavior.GetFormatDegree((TextBox)lat) == FormatsDegree.D && ((FormatsDegree)format == FormatsDegree.DMS))
                {
                    dLat = GMStoDecLat_Y(decLat);
                    dLon = GMStoDecLon_X(decLon);
                }

                // DMS to D copies the parsed decimal degrees unchanged.
                if (CoordinateBoxBehavior.GetFormatDegree((TextBox)lat) == FormatsDegree.DMS && ((FormatsDegree)format == FormatsDegree.D))
                {
                    dLat = decLat;
                    dLon = decLon;
                }
            }
        }
        /// <summary>
        /// Parses the textbox text into a decimal degree value
        /// </summary>
        /// <param name="coord"></param>
        public static double GMSToDec3(string coord)
        {
            // Only the first character of the culture's separator is stripped from the third
            // slice.
            char separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];

            // Each slice must leave only digits once blanks and its mark are removed, or
            // Int32.Parse throws: "12°30'36." gives 12 + 30/60 + 36/3600 = 12.51.
            return Int32.Parse(coord.Substring(0, 3).Replace(" ", "").Replace("°", ""), CultureInfo.CurrentCulture) +
                Int32.Parse(coord.Substring(3, 3).Replace(" ", "").Replace("'", ""), CultureInfo.CurrentCulture) / 60.0 +
                    Int32.Parse(coord.Substring(6, 3).Replace(" ", "").Replace(separator.ToString(), ""), CultureInfo.CurrentCulture) / 3600.0;
        }

        private static double GMStoDecLat_Y(object LAT)
        {
            double G, M, S;
            // Splits the value into whole degrees, minutes and seconds: 12.51 gives G 12, M
            // floor(30.6) = 30 and S 36.
            G = Math.Floor((double)LAT);
            M = Math.Floor((((double)LAT) - G) * 60);
            S = (((((double)LAT) - G) * 60) - M) * 60;

            // Recombines the parts: (43200 + 1800 + 36) / 3600 = 12.51, the input value apart from
            // floating-point rounding; LAT must be a boxed double or the cast throws.
            return (G * 3600 + M * 60 + S) / 3600;
        }

        private static double GMStoDecLon_X(object LON)
        {
            double d, m, s;
            // Same steps as GMStoDecLat_Y, so it also returns the input value apart from rounding.
            d = Math.Floor((double)LON);
            m = Math.Floor((((double)LON - d) * 60));
            s = (((((double)LON - d) * 60) - m) * 60);

            return (d * 3600 + m * 60 + s) / 3600;
        }
        #endregion


    }


}
