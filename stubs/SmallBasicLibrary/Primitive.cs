// Stand-in for Small Basic's Primitive: the one value type, kept as text and read as a number
// where it is one. Numbers become text in the invariant culture; comparisons give "True" or "False".
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
    public struct Primitive
    {
        private readonly string text;

        private Primitive(string text)
        {
            this.text = text;
        }

        public static implicit operator Primitive(string text)
        {
            return new Primitive(text);
        }

        public static implicit operator Primitive(double number)
        {
            return new Primitive(number.ToString(CultureInfo.InvariantCulture));
        }

        internal bool IsNumber
        {
            get { return double.TryParse(ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out _); }
        }

        internal double Number
        {
            get
            {
                double.TryParse(ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double number);
                return number;
            }
        }

        public static bool ConvertToBoolean(Primitive value)
        {
            return value.ToString() == "True";
        }

        public static Primitive op_Or(Primitive left, Primitive right)
        {
            return ConvertToBoolean(left) || ConvertToBoolean(right) ? "True" : "False";
        }

        public static Primitive operator +(Primitive left, Primitive right)
        {
            if (left.IsNumber && right.IsNumber) {
                return left.Number + right.Number;
            }
            return left.ToString() + right.ToString();
        }

        public static Primitive operator -(Primitive left, Primitive right)
        {
            return left.Number - right.Number;
        }

        public static Primitive operator /(Primitive left, Primitive right)
        {
            return left.Number / right.Number;
        }

        public static Primitive operator <=(Primitive left, Primitive right)
        {
            return Compare(left, right) <= 0 ? "True" : "False";
        }

        public static Primitive operator >=(Primitive left, Primitive right)
        {
            return Compare(left, right) >= 0 ? "True" : "False";
        }

        public static Primitive operator ==(Primitive left, Primitive right)
        {
            return Compare(left, right) == 0 ? "True" : "False";
        }

        public static Primitive operator !=(Primitive left, Primitive right)
        {
            return Compare(left, right) != 0 ? "True" : "False";
        }

        private static int Compare(Primitive left, Primitive right)
        {
            if (left.IsNumber && right.IsNumber) {
                return left.Number.CompareTo(right.Number);
            }
            return string.CompareOrdinal(left.ToString(), right.ToString());
        }

        public override bool Equals(object other)
        {
            return other is Primitive primitive && ToString() == primitive.ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return text ?? "";
        }
    }
}
