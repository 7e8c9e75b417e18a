/*
 * Holds four non-negative margin widths for a barcode image and tracks whether all four are equal.
 * Constructors clamp negative inputs to zero, while property setters ignore a negative value and
 * leave that side unchanged. Every change to a single side calls SetAll to recompute the equality
 * flag that the All getter reads. Horizontal, Vertical and Size sum opposite sides.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;

namespace Curtain.Framework.Barcode
{
    [Serializable]
    public struct BarcodeMargin
    {
        /// <summary>
        /// Zero on every side, with the equality flag set.
        /// </summary>
        public static readonly BarcodeMargin Empty = new BarcodeMargin(0);

        /// <summary>
        /// True when all four sides hold the same width. SetAll keeps it in step after single-side
        /// changes, and All and the constructors set it directly.
        /// </summary>
        private bool _all;

        private int _top;

        private int _left;

        private int _right;

        private int _bottom;

        /// <summary>
        /// Reads the common width when the sides are equal and -1 otherwise; for example, sides 2,
        /// 2, 2, 3 give -1. A default-initialized struct has every side 0 but the flag false, so it
        /// also reads -1.
        /// </summary>
        public int All
        {
            get
            {
                if (_all)
                {
                    return _top;
                }
                return -1;
            }
            set
            {
                if (value < 0)
                {
                    return;
                }
                // Skips the writes only when the sides are already all equal to value.
                if ((_all == false) || (_top != value))
                {
                    _all = true;
                    _bottom = value;
                    _right = value;
                    _left = value;
                    _top = value;
                }
            }
        }

        public int Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                if (value < 0)
                {
                    return;
                }
                if (_bottom != value)
                {
                    this._bottom = value;
                    // Changing one side can make the sides equal or unequal. With top, left and
                    // right at 1 and bottom at 2, setting Bottom to 1 makes All read 1.
                    SetAll();
                }
            }
        }

        public int Left
        {
            get
            {
                return _left;
            }
            set
            {
                if (value < 0)
                {
                    return;
                }
                if (_left != value)
                {
                    _left = value;
                    SetAll();
                }
            }
        }

        public int Right
        {
            get
            {
                return _right;
            }
            set
            {
                if (value < 0)
                {
                    return;
                }
                if (_right != value)
                {
                    _right = value;
                    SetAll();
                }
            }
        }

        public int Top
        {
            get
            {
                return _top;
            }
            set
            {
                if (value < 0)
                {
                    return;
                }
                if (_top != value)
                {
                    _top = value;
                    SetAll();
                }
            }
        }

        /// <summary>
        /// Total width of the left and right sides; for example, 3 and 5 give 8. Size pairs it with
        /// Vertical.
        /// </summary>
        public int Horizontal
        {
            get
            {
                return Left + Right;
            }
        }

        public int Vertical
        {
            get
            {
                return Top + Bottom;
            }
        }

        public Size Size
        {
            get
            {
                return new Size(this.Horizontal, this.Vertical);
            }
        }

        public BarcodeMargin(int all)
        {
            if (all < 0)
            {
                all = 0;
            }
            _all = true;
            _bottom = all;
            _right = all;
            _left = all;
            _top = all;
        }

        /// <summary>
        /// Negative sides become 0 before the flag is computed, so (-1, 0, 0, 0) gives an equal
        /// margin of 0.
        /// </summary>
        public BarcodeMargin(int left, int top, int right, int bottom)
        {
            if (left < 0)
            {
                left = 0;
            }
            if (top < 0)
            {
                top = 0;
            }
            if (right < 0)
            {
                right = 0;
            }
            if (bottom < 0)
            {
                bottom = 0;
            }
            _top = top;
            _left = left;
            _right = right;
            _bottom = bottom;
            _all = (_top == _left && _top == _right && _top == _bottom);
        }

        private void SetAll()
        {
            _all = (_top == _left && _top == _right && _top == _bottom);
        }
        /// <summary>
        /// Writes the sides in left, top, right, bottom order, formatting numbers with the current
        /// culture.
        /// </summary>
        public override string ToString()
        {
            return "Margin={Left=" + this.Left.ToString(CultureInfo.CurrentCulture) + ",Top=" + this.Top.ToString(CultureInfo.CurrentCulture) + ",Right=" + this.Right.ToString(CultureInfo.CurrentCulture) + ",Bottom=" + this.Bottom.ToString(CultureInfo.CurrentCulture) + "}";
        }
    }
}
