// Stand-in for the formula parser library (namespace amt.lb.Parser.Calc: Calculator, CalcElem, FloatElem) that the
// calculator control CalculatorCTRL uses; the library can't be had. Written for PRIDALOR from its callers (CaluatorCTRL.cs,
// AusmasszeilenManager.D5CalcVM, FormelAnalysor's formula syntax); only the members they use.
// Syntax: one statement per line (CR, LF or CRLF); a line is "name = expression" (defines a constant, e.g. "pi = 3.14159")
// or an expression. Numbers with '.' as decimal point, + - * /, unary sign, ( ) and [ ], constants defined before, and the
// functions sin cos tan cotan (radians), fac, ceil, floor, sqrt, abs. Parse adds the statements to the calculator;
// Evaluate runs them all and returns the value of the last expression line (null if there is none).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace amt.lb.Parser.Calc
{
    public abstract class CalcElem
    {
        public abstract FloatElem Evaluate();
        public virtual string getErrMsg() { return ""; }
    }

    public class FloatElem : CalcElem
    {
        public double mValue;

        public FloatElem(double value) { mValue = value; }

        public override FloatElem Evaluate() { return this; }
    }

    public class Calculator : CalcElem
    {
        private delegate double Expr(Dictionary<string, double> vars);

        private class Statement
        {
            public string Target;   // null: an expression line
            public Expr Value;
        }

        private static readonly Dictionary<string, Func<double, double>> s_functions = new Dictionary<string, Func<double, double>>
        {
            { "sin", Math.Sin }, { "cos", Math.Cos }, { "tan", Math.Tan }, { "cotan", x => 1.0 / Math.Tan(x) },
            { "fac", Factorial }, { "ceil", Math.Ceiling }, { "floor", Math.Floor }, { "sqrt", Math.Sqrt }, { "abs", Math.Abs },
        };

        private List<Statement> d_statements = new List<Statement>();
        private HashSet<string> d_names = new HashSet<string>();
        private string d_errMsg = "";

        // parse state of the current line
        private string d_line;
        private int d_pos;
        private int d_lineNo;

        public Calculator() { }

        public Calculator Clone()
        {
            Calculator c = new Calculator();
            c.d_statements = new List<Statement>(d_statements);
            c.d_names = new HashSet<string>(d_names);
            return c;
        }

        public bool Parse(string sFormula)
        {
            List<Statement> parsed = new List<Statement>();
            HashSet<string> names = new HashSet<string>(d_names);
            string[] lines = (sFormula ?? "").Replace("\r\n", "\n").Split('\r', '\n');
            try
            {
                for (d_lineNo = 1; d_lineNo <= lines.Length; d_lineNo++)
                {
                    d_line = lines[d_lineNo - 1];
                    d_pos = 0;
                    if (AtEnd())
                        continue;
                    Statement st = new Statement();
                    int start = d_pos;
                    string name = ReadName();
                    if (name != null && Peek() == '=')
                    {
                        if (s_functions.ContainsKey(name))
                            throw Error(string.Format("'{0}' ist eine Funktion und kann nicht definiert werden", name), start);
                        d_pos++;
                        st.Target = name;
                    }
                    else
                        d_pos = start;
                    st.Value = ParseSum(names);
                    if (!AtEnd())
                        throw Error(string.Format("Unerwartetes Zeichen '{0}'", d_line[d_pos]), d_pos);
                    if (st.Target != null)
                        names.Add(st.Target);
                    parsed.Add(st);
                }
            }
            catch (FormatException ex)
            {
                d_errMsg = ex.Message;
                return false;
            }
            d_statements.AddRange(parsed);
            d_names = names;
            d_errMsg = "";
            return true;
        }

        public override FloatElem Evaluate()
        {
            Dictionary<string, double> vars = new Dictionary<string, double>();
            FloatElem res = null;
            foreach (Statement st in d_statements)
            {
                double d = st.Value(vars);
                if (st.Target != null)
                    vars[st.Target] = d;
                else
                    res = new FloatElem(d);
            }
            return res;
        }

        public override string getErrMsg() { return d_errMsg; }

        #region Parser
        // sum := product (('+'|'-') product)*
        private Expr ParseSum(HashSet<string> names)
        {
            Expr left = ParseProduct(names);
            for (char op = Peek(); op == '+' || op == '-'; op = Peek())
            {
                d_pos++;
                Expr l = left, r = ParseProduct(names);
                left = op == '+' ? (Expr)(v => l(v) + r(v)) : (v => l(v) - r(v));
            }
            return left;
        }

        // product := unary (('*'|'/') unary)*
        private Expr ParseProduct(HashSet<string> names)
        {
            Expr left = ParseUnary(names);
            for (char op = Peek(); op == '*' || op == '/'; op = Peek())
            {
                d_pos++;
                Expr l = left, r = ParseUnary(names);
                left = op == '*' ? (Expr)(v => l(v) * r(v)) : (v => l(v) / r(v));
            }
            return left;
        }

        // unary := ('-'|'+') unary | number | name | function '(' sum ')' | '(' sum ')' | '[' sum ']'
        private Expr ParseUnary(HashSet<string> names)
        {
            char c = Peek();
            int start = d_pos;
            if (c == '-' || c == '+')
            {
                d_pos++;
                Expr e = ParseUnary(names);
                return c == '-' ? (Expr)(v => -e(v)) : e;
            }
            if (c == '(' || c == '[')
            {
                d_pos++;
                Expr e = ParseSum(names);
                Expect(c == '(' ? ')' : ']');
                return e;
            }
            if (char.IsDigit(c) || c == '.')
            {
                while (d_pos < d_line.Length && (char.IsDigit(d_line[d_pos]) || d_line[d_pos] == '.'))
                    d_pos++;
                double d;
                string s = d_line.Substring(start, d_pos - start);
                if (!double.TryParse(s, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d))
                    throw Error(string.Format("Ungültige Zahl '{0}'", s), start);
                return v => d;
            }
            string name = ReadName();
            if (name == null)
                throw Error(AtEnd() ? "Ausdruck unvollständig" : string.Format("Unerwartetes Zeichen '{0}'", c), start);
            Func<double, double> f;
            if (s_functions.TryGetValue(name, out f))
            {
                if (Peek() != '(')
                    throw Error(string.Format("'(' nach Funktion '{0}' erwartet", name), d_pos);
                d_pos++;
                Expr arg = ParseSum(names);
                Expect(')');
                return v => f(arg(v));
            }
            if (!names.Contains(name))
                throw Error(string.Format("Unbekannter Name '{0}'", name), start);
            return v => v[name];
        }

        private string ReadName()
        {
            Peek();
            int start = d_pos;
            while (d_pos < d_line.Length && char.IsLetter(d_line[d_pos]))
                d_pos++;
            return d_pos > start ? d_line.Substring(start, d_pos - start) : null;
        }

        private void Expect(char c)
        {
            if (Peek() != c)
                throw Error(string.Format("'{0}' erwartet", c), d_pos);
            d_pos++;
        }

        // Skips blanks; the next character or '\0' at the line's end.
        private char Peek()
        {
            while (d_pos < d_line.Length && (d_line[d_pos] == ' ' || d_line[d_pos] == '\t'))
                d_pos++;
            return d_pos < d_line.Length ? d_line[d_pos] : '\0';
        }

        private bool AtEnd() { return Peek() == '\0'; }

        private FormatException Error(string msg, int pos)
        {
            return new FormatException(string.Format("Zeile {0}, Zeichen {1}: {2}", d_lineNo, pos + 1, msg));
        }
        #endregion

        private static double Factorial(double x)
        {
            if (x < 0 || x != Math.Floor(x))
                return double.NaN;
            double r = 1;
            for (int i = 2; i <= x && !double.IsInfinity(r); i++)
                r *= i;
            return r;
        }
    }
}
