/*
 * Immutable left, top, right and bottom values with value equality. The == operator does the
 * comparing: both Equals overloads route to it, and != negates it. Two instances are equal when
 * each of the four values differs by less than 0.000001. Clone returns a shallow copy, which here
 * is an independent instance equal to the original.
 */
using System;
using System.Linq;

namespace VALVANIA.Documentation.BLL.Services.Revit.Datas
{
    internal class SizeData : ICloneable, IEquatable<SizeData>
    {
        #region Fields

        private readonly double _left;
        private readonly double _top;
        private readonly double _right;
        private readonly double _bottom;

        #endregion

        #region Constructors

        public SizeData(double left, double top, double right, double bottom)
        {
            this._left = left;
            this._top = top;
            this._right = right;
            this._bottom = bottom;
        }

        #endregion

        #region Operators

        public static bool operator ==(SizeData left, SizeData right)
        {
            // Also covers both arguments being null, so two nulls compare equal.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (left is null || right is null)
            {
                return false;
            }

            // For example, Left values 1.0 and 1.0000005 pass this check, but 1.0 and 1.000002 do
            // not.
            return Math.Abs(left.Left - right.Left) < 0.000001 &&
                   Math.Abs(left.Top - right.Top) < 0.000001 &&
                   Math.Abs(left.Right - right.Right) < 0.000001 &&
                   Math.Abs(left.Bottom - right.Bottom) < 0.000001;
        }

        public static bool operator !=(SizeData left, SizeData right)
        {
            return !(left == right);
        }

        #endregion

        #region Propertyies

        public double Left
        {
            get
            {
                return this._left;
            }
        }

        public double Top
        {
            get
            {
                return this._top;
            }
        }

        public double Right
        {
            get
            {
                return this._right;
            }
        }

        public double Bottom
        {
            get
            {
                return this._bottom;
            }
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            // A null obj, or one that is not a SizeData, becomes null through the as cast, and ==
            // then reports it unequal to this.
            return this.Equals(obj as SizeData);
        }

        public override int GetHashCode()
        {
            const int p = 16777619;
            // The unchecked cast is needed because 2166136261 is greater than int.MaxValue, and
            // the cast keeps its bit pattern as a negative int.
            var hash = unchecked((int)2166136261);

            // Each step multiplies the running hash by p and XORs in the next value, always in the
            // order Left, Top, Right, Bottom.
            hash = (hash * p) ^ this.Left.GetHashCode();
            hash = (hash * p) ^ this.Top.GetHashCode();
            hash = (hash * p) ^ this.Right.GetHashCode();
            hash = (hash * p) ^ this.Bottom.GetHashCode();

            return hash;
        }

        public bool Equals(SizeData other)
        {
            return this == other;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string ToString()
        {
            // Gives, for example, "Left: 1, Top: 2, Right: 3, Bottom: 4", with the numbers
            // formatted in the current culture.
            return string.Concat(
                string.Format("{0}: {1}, ", nameof(this.Left), this.Left),
                string.Format("{0}: {1}, ", nameof(this.Top), this.Top),
                string.Format("{0}: {1}, ", nameof(this.Right), this.Right),
                string.Format("{0}: {1}", nameof(this.Bottom), this.Bottom)
            );
        }

        #endregion
    }
}
