/*
 * Holds a square grid of QR modules together with the metadata of one encoding and the size of the
 * area it will be drawn in. The grid is stored row-major, so the indexer swaps its x, y arguments
 * into [y, x]. When AutoSize is on, setting QRWidth or QRHeight recomputes QRMargin to center the
 * grid, and QRMargin's own setter is ignored. When AutoSize is off, the margin stays as last
 * assigned.
 */
using System;

namespace Curtain.Framework.Barcode.QRCode
{
    public sealed class QRCodeData
    {
        public int Size { get { return _size; } }

        /// <summary>
        /// Module grid indexed [row, column], size by size. Array returns this same instance rather
        /// than a copy.
        /// </summary>
        private readonly bool[,] _data;

        private readonly int _size;

        private int _qrWidth;
        private int _qrHeight;

        private BarcodeMargin _qrMargin;

        private bool _autoSize;

        /// <summary>
        /// Takes x as the column and y as the row.
        /// </summary>
        public bool this[int x, int y]
        {
            get { return _data[y, x]; }
            set { _data[y, x] = value; }
        }

        public bool[,] Array
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Starts with the drawing area equal to the grid size and no margin. AutoSize is off at
        /// this point, so the width and height setters do not touch the margin.
        /// </summary>
        internal QRCodeData(int size)
        {
            _data = new bool[size, size];
            _size = size;
            this.QRWidth = size;
            this.QRHeight = size;
            this.QRMargin = BarcodeMargin.Empty;
        }

        public void SetAllValue(bool value)
        {
            for (int i = 0; i < this._size; ++i)
            {
                for (int x = 0; x < this._size; ++x)
                {
                    _data[i, x] = value;
                }
            }
        }

        public int MaskPattern { get; internal set; }
        public string Mode { get; internal set; }
        public int Version { get; internal set; }
        public bool AutoSize
        {
            get
            {
                return _autoSize;
            }
            set
            {
                // Only a change from off to on recalculates the margin; turning AutoSize off keeps
                // the last computed margin.
                if (_autoSize != value)
                {
                    _autoSize = value;
                    if (_autoSize)
                    {
                        ResetMargin();
                    }
                }
            }
        }
        public int QRWidth
        {
            get
            {
                return _qrWidth;
            }
            internal set
            {
                _qrWidth = value;
                if (_autoSize)
                {
                    ResetMargin();
                }
            }
        }
        public int QRHeight
        {
            get
            {
                return _qrHeight;
            }
            internal set
            {
                _qrHeight = value;
                if (_autoSize)
                {
                    ResetMargin();
                }
            }
        }
        public BarcodeMargin QRMargin
        {
            get
            {
                return _qrMargin;
            }
            internal set
            {
                // While AutoSize is on, assigned margins are dropped so the centered margin is
                // kept.
                if (_autoSize)
                {
                    return;
                }
                _qrMargin = value;
            }
        }

        public string Text { get; internal set; }
        public QRCodeEncodingOptions Options { get; internal set; }

        private void ResetMargin()
        {
            if (_autoSize)
            {
                // Integer halving puts any odd remainder on the right or bottom. With size 21,
                // width 25 gives left 2 and right 2, and width 26 gives left 2 and right 3. An
                // area smaller than the grid yields negative sides, which the margin constructor
                // turns into 0.
                int lmargin = (_qrWidth - _size) / 2;
                int tmargin = (_qrHeight - _size) / 2;
                _qrMargin = new BarcodeMargin(lmargin, tmargin, _qrWidth - _size - lmargin, _qrHeight - _size - tmargin);
            }
        }
    }
}
