/*
 * Evaluates a formula's text straight to a value in one recursive-descent pass, building no tree.
 * Each CompileFormula call uses a new Parser whose single cursor is advanced by every parse
 * method. Precedence falls from ParseExpression (+, -) through ParseTerm (*, /, %) and ParseUnary
 * (signs, ^) down to ParsePrimary and its member calls. Values are a double or a string, converted
 * by Num and Text. Any failure is thrown as an exception; CompileFormula catches it, records it in
 * errors and may show it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MilaTix.Revit.Extentions.CalculateValue
{
    /// <summary>
    /// Evaluates one formula, with the parameters' values already put in its place: numbers ("2.5"), texts in quotes,
    /// + - * / % ^ and parentheses; the host's formula functions abs, sqrt, round, roundup, rounddown, sin, cos, tan,
    /// asin, acos, atan (in degrees), exp, log (base 10), ln, pi(); and on texts .ToUpper(), .ToLower(), .Trim(),
    /// .Replace(a, b), .Substring(start[, length]). A number and a text added together give the text.
    /// </summary>
    public class JITCalculator
    {
        /// <summary>The formula's value in result (a double or a string); false when it can't be evaluated.</summary>
        public bool CompileFormula(string formula, ref object result)
        {
            // Result is assigned only after the whole text has parsed, so on failure the caller's
            // value is left as it was.
            try
            {
                var p = new Parser(formula);
                var value = p.ParseExpression();
                // Without this check, trailing text would be ignored: "2 3" would give 2.
                p.ExpectEnd();
                result = value;
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is IndexOutOfRangeException)
            {
                var message = ex.Message;
                // Formula reuses one calculator for every element, so with concatenation each
                // failing element adds a line; otherwise only the latest message is kept.
                errors = ConcatanateErrorMessages && !string.IsNullOrEmpty(errors) ? errors + Environment.NewLine + message : message;
                if (ShowMessages)
                    System.Windows.Forms.MessageBox.Show(message, Ac.Mui.Localization.GetString("messageCouldNotCalculateFormula"),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>Whether a formula that fails is reported in a message box.</summary>
        public bool ShowMessages = true;
        /// <summary>Whether errors keeps every failure (else only the last).</summary>
        public bool ConcatanateErrorMessages;
        /// <summary>Why formulas failed.</summary>
        public string errors = string.Empty;

        private class Parser
        {
            private readonly string _s;
            /// <summary>
            /// Position in _s shared by all parse methods; each consumes what it reads.
            /// </summary>
            private int _i;

            public Parser(string s) { _s = s ?? ""; }

            private void Skip() { while (_i < _s.Length && char.IsWhiteSpace(_s[_i])) _i++; }
            /// <summary>
            /// Whitespace is skipped before testing, and the character is consumed only when it
            /// matches.
            /// </summary>
            private bool Eat(char c) { Skip(); if (_i < _s.Length && _s[_i] == c) { _i++; return true; } return false; }
            private void Expect(char c) { if (!Eat(c)) throw new FormatException($"'{c}' expected at {_i} in: {_s}"); }
            public void ExpectEnd() { Skip(); if (_i < _s.Length) throw new FormatException($"Unexpected '{_s[_i]}' at {_i} in: {_s}"); }

            /// <summary>
            /// Loops so that equal operators apply left to right: "10-2-3" gives (10-2)-3 = 5.
            /// </summary>
            public object ParseExpression()
            {
                var left = ParseTerm();
                while (true)
                {
                    if (Eat('+'))
                    {
                        var right = ParseTerm();
                        // Either side being text makes + a concatenation: "\"A\"+2.5" gives
                        // "A2.5", with the number written in invariant culture.
                        left = left is string || right is string ? (object)(Text(left) + Text(right)) : Num(left) + Num(right);
                    }
                    else if (Eat('-')) left = Num(left) - Num(ParseTerm());
                    else return left;
                }
            }

            private object ParseTerm()
            {
                var left = ParseUnary();
                while (true)
                {
                    // Operands go through Num, so numeric text works ("\"3\"*2" gives 6) and any
                    // other text throws InvalidCastException.
                    if (Eat('*')) left = Num(left) * Num(ParseUnary());
                    else if (Eat('/')) left = Num(left) / Num(ParseUnary());
                    else if (Eat('%')) left = Num(left) % Num(ParseUnary());
                    else return left;
                }
            }

            private object ParseUnary()
            {
                // A sign binds looser than ^ because the operand is parsed by ParseUnary: "-2^2"
                // gives -(2^2) = -4.
                if (Eat('-')) return -Num(ParseUnary());
                if (Eat('+')) return Num(ParseUnary());
                var value = ParsePostfix(ParsePrimary());
                // The exponent is parsed by ParseUnary, so ^ is right-associative ("2^3^2" = 2^9 =
                // 512) and takes a sign ("2^-1" = 0.5).
                return Eat('^') ? Math.Pow(Num(value), Num(ParseUnary())) : value;
            }

            private object ParsePrimary()
            {
                Skip();
                // Reached for an empty formula or a dangling operator such as "2+".
                if (_i >= _s.Length) throw new FormatException("Formula ends too early: " + _s);
                char c = _s[_i];
                if (Eat('(')) { var v = ParseExpression(); Expect(')'); return v; }
                if (c == '"') return ParseString();
                // A leading dot starts a number, so ".5" reads as 0.5.
                if (char.IsDigit(c) || c == '.') return ParseNumber();
                if (char.IsLetter(c)) return ParseFunction();
                throw new FormatException($"Unexpected '{c}' at {_i} in: {_s}");
            }

            private object ParsePostfix(object value)
            {
                while (true)
                {
                    Skip();
                    // Member calls chain on any value: "\"ab \".ToUpper().Trim()" gives "AB".
                    if (_i >= _s.Length || _s[_i] != '.') return value;
                    _i++;
                    var name = Identifier();
                    // Members without arguments may be written with or without parentheses.
                    var args = Eat('(') ? Arguments() : null;
                    // The value is turned into text first, so numbers take members too:
                    // "(12.5).Substring(0,2)" gives "12".
                    var text = Text(value);
                    switch (name)
                    {
                        case "ToUpper": value = text.ToUpper(); break;
                        case "ToLower": value = text.ToLower(); break;
                        case "Trim": value = text.Trim(); break;
                        case "Replace": value = text.Replace(Text(args[0]), Text(args[1])); break;
                        // Arguments are truncated to int; an out-of-range start or length raises
                        // ArgumentOutOfRangeException, which the ArgumentException filter catches.
                        case "Substring": value = args.Count > 1 ? text.Substring((int)Num(args[0]), (int)Num(args[1])) : text.Substring((int)Num(args[0])); break;
                        default: throw new FormatException("Unknown member: " + name);
                    }
                }
            }

            private List<object> Arguments()
            {
                var args = new List<object>();
                // "()" yields an empty list, which the host functions then reject.
                if (Eat(')')) return args;
                // Each argument is a full expression, so "round(2*1.25)" works.
                do args.Add(ParseExpression()); while (Eat(','));
                Expect(')');
                return args;
            }

            private string Identifier()
            {
                Skip();
                int start = _i;
                while (_i < _s.Length && (char.IsLetterOrDigit(_s[_i]) || _s[_i] == '_')) _i++;
                if (start == _i) throw new FormatException($"Name expected at {_i} in: {_s}");
                return _s.Substring(start, _i - start);
            }

            private object ParseFunction()
            {
                var name = Identifier();
                if (HostFunction(name, out var value)) return value;
                throw new FormatException("Unknown function: " + name);
            }

            /// <summary>The host's formula functions (lower case; angles in degrees).</summary>
            private bool HostFunction(string name, out object value)
            {
                // Degrees to radians: sin(30) uses 30·π/180 and gives 0.5; the inverse functions
                // divide by it, so asin(0.5) gives 30.
                const double deg = Math.PI / 180;
                Func<double, double> f;
                switch (name)
                {
                    case "abs": f = Math.Abs; break;
                    case "sqrt": f = Math.Sqrt; break;
                    // Halves round away from zero: round(2.5) gives 3 and round(-2.5) gives -3,
                    // where Math.Round's default would give 2 and -2.
                    case "round": f = x => Math.Round(x, MidpointRounding.AwayFromZero); break;
                    // Ceiling and Floor, so roundup(-1.5) gives -1 and rounddown(-1.5) gives -2.
                    case "roundup": f = Math.Ceiling; break;
                    case "rounddown": f = Math.Floor; break;
                    case "sin": f = x => Math.Sin(x * deg); break;
                    case "cos": f = x => Math.Cos(x * deg); break;
                    case "tan": f = x => Math.Tan(x * deg); break;
                    case "asin": f = x => Math.Asin(x) / deg; break;
                    case "acos": f = x => Math.Acos(x) / deg; break;
                    case "atan": f = x => Math.Atan(x) / deg; break;
                    case "exp": f = Math.Exp; break;
                    case "log": f = Math.Log10; break;
                    case "ln": f = Math.Log; break;
                    // pi takes no argument but still needs its empty parentheses.
                    case "pi": Expect('('); Expect(')'); value = Math.PI; return true;
                    default: value = null; return false;
                }
                Expect('(');
                var args = Arguments();
                // Every function here takes exactly one value: "abs()" and "abs(1,2)" fail.
                if (args.Count != 1) throw new FormatException(name + " takes one value");
                value = f(Num(args[0]));
                return true;
            }

            private object ParseString()
            {
                var sb = new StringBuilder();
                _i++;
                while (_i < _s.Length && _s[_i] != '"')
                {
                    // A backslash makes the next character literal, so an escaped quote stays
                    // inside the text.
                    if (_s[_i] == '\\' && _i + 1 < _s.Length) _i++;
                    sb.Append(_s[_i++]);
                }
                // Text without a closing quote runs to the end and is reported here.
                if (_i >= _s.Length) throw new FormatException("Unclosed text in: " + _s);
                _i++;
                return sb.ToString();
            }

            private object ParseNumber()
            {
                int start = _i;
                while (_i < _s.Length && (char.IsDigit(_s[_i]) || _s[_i] == '.')) _i++;
                // The exponent, with its sign, belongs to the number: "1e-3" is 0.001, not 1e
                // minus 3.
                if (_i < _s.Length && (_s[_i] == 'e' || _s[_i] == 'E'))
                {
                    _i++;
                    if (_i < _s.Length && (_s[_i] == '+' || _s[_i] == '-')) _i++;
                    while (_i < _s.Length && char.IsDigit(_s[_i])) _i++;
                }
                // Parsed in invariant culture, so only a point is a decimal separator; "1.2.3"
                // throws FormatException.
                return double.Parse(_s.Substring(start, _i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            private static double Num(object v)
            {
                // Texts count as numbers when they parse in invariant culture; Formula inserts
                // parameter values in that form.
                if (v is double d) return d;
                if (v is string s && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
                throw new InvalidCastException($"\"{v}\" is not a number");
            }

            /// <summary>
            /// Numbers become text in invariant culture; any other value is cast as a string.
            /// </summary>
            private static string Text(object v) => v is double d ? d.ToString(CultureInfo.InvariantCulture) : (string)v;
        }
    }
}
