/*
 * Holds one row of bar modules as a bool array, true for a bar, together with the image size and
 * margin that OneDHelper uses to draw it. The row length is fixed at construction. CodeWidth and
 * CodeHeight describe the full image instead. While AutoSize is on, each change of width or height
 * recomputes a horizontal margin that centres the row, and outside assignments to CodeMargin are
 * ignored. Array and the indexer expose the stored array itself, so writes through either change
 * this object.
 */
using System;
using System.Drawing;
namespace Curtain.Framework.Barcode.OneD
{
    /// <summary>
    /// 一维码数据
    /// </summary>
    public sealed class OneDData
    {
        /// <summary>
        /// Stored by reference: the array-taking constructor keeps the caller's array, so later
        /// changes to that array show here.
        /// </summary>
        private readonly bool[] _data;
        /// <summary>
        /// Count of modules, fixed for the object's life and equal to _data.Length, since both
        /// constructors set the two together.
        /// </summary>
        private readonly int _lenght;
        private int _codeWidth, _codeHeight;
        private BarcodeMargin _codeMargin;
        private bool _autoSize;
        /// <summary>
        /// 数据长度
        /// </summary>
        public int Lenght
        {
            get { return _lenght; }
        }
        /// <summary>
        /// 获取是否有数据
        /// </summary>
        public bool this[int index]
        {
            get { return _data[index]; }
            set { _data[index] = value; }
        }
        /// <summary>
        /// 数据数组
        /// </summary>
        public bool[] Array
        {
            get { return _data; }
        }
        internal OneDData(int lenght)
        {
            _data = new bool[lenght];
            _lenght = lenght;
            // Defaults: the image is exactly as wide as the row, 50 pixels high, with no margin.
            // AutoSize is still false at this point, so the margin assignment takes effect.
            CodeWidth = lenght;
            CodeHeight = 50;
            CodeMargin = BarcodeMargin.Empty;
        }
        internal OneDData(bool[] data)
        {
            _data = data;
            _lenght = data.Length;
            CodeWidth = data.Length;
            CodeHeight = 50;
            CodeMargin = BarcodeMargin.Empty;
        }
        /// <summary>
        /// 设置所有数据的值
        /// </summary>
        /// <param name="value">值</param>
        public void SetAllValue(bool value)
        {
            for (int i = 0; i < _lenght; i++)
            {
                _data[i] = value;
            }
        }
        /// <summary>
        /// 是否自动设置边距以填充大小至指定尺寸
        /// </summary>
        public bool AutoSize
        {
            get { return _autoSize; }
            set
            {
                // Only a change from off to on recomputes the margin; turning AutoSize off keeps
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
        /// <summary>
        /// 码宽
        /// </summary>
        public int CodeWidth
        {
            get { return _codeWidth; }
            internal set
            {
                _codeWidth = value;
                if (_autoSize)
                {
                    ResetMargin();
                }
            }
        }
        /// <summary>
        /// 码高
        /// </summary>
        public int CodeHeight
        {
            get { return _codeHeight; }
            internal set
            {
                _codeHeight = value;
                if (_autoSize)
                {
                    ResetMargin();
                }
            }
        }
        /// <summary>
        /// 码边距
        /// </summary>
        public BarcodeMargin CodeMargin
        {
            get { return _codeMargin; }
            internal set
            {
                // While AutoSize is on the margin belongs to ResetMargin, so the assignment is
                // dropped without notice.
                if (_autoSize)
                {
                    return;
                }
                _codeMargin = value;
            }
        }
        /// <summary>
        /// 唯一码
        /// </summary>
        public string Text { get; internal set; }
        /// <summary>
        /// 码格式
        /// </summary>
        public OneDFormat Format { get; internal set; }
        void ResetMargin()
        {
            if (_autoSize)
            {
                // Splits the spare width between left and right, with the odd pixel going right:
                // CodeWidth 100 with 67 modules gives (100 - 67) / 2 = 16 on the left and 33 - 16
                // = 17 on the right.
                int h = (_codeWidth - _lenght) / 2;
                _codeMargin = new BarcodeMargin(h, 0, _codeWidth - _lenght - h, 0);
            }
        }
    }
    /// <summary>
    /// 一维码绘制选项，线条颜色为前景色，非线条颜色为背景色
    /// </summary>
    [Serializable()]
    public class OneDDrawingOptions
    {
        /// <summary>
        /// 初始化一个一维码绘制选项
        /// </summary>
        public OneDDrawingOptions()
        {
            BackColor = Color.White;
            ForeColor = Color.Black;
            TextFont = SystemFonts.DefaultFont;
        }
        /// <summary>
        /// 获取或设置绘图的背景色
        /// <para>white is the default color</para>
        /// </summary>
        public Color BackColor { get; set; }
        /// <summary>
        /// 获取或设置绘图的前景色
        /// <para>black is the default color</para>
        /// </summary>
        public Color ForeColor { get; set; }
        /// <summary>
        /// 显示一维码数据内容
        /// </summary>
        public bool ShowText { get; set; }
        /// <summary>
        /// 文本与一维码的间距
        /// </summary>
        public int TextMargin { get; set; }
        /// <summary>
        /// 文本的字体
        /// <para>default is SystemFonts.DefaultFont</para>
        /// </summary>
        public Font TextFont { get; set; }
        /// <summary>
        /// 获取或设置一个可以用来绘图的画布
        /// <para>默认为null</para>
        /// </summary>
        public Graphics DrawGraphics { get; set; }
        /// <summary>
        /// 获取或设置设备的水平分辨率
        /// </summary>
        public float? DpiX { get; set; }
        /// <summary>
        /// 获取或设置设备的垂直分辨率
        /// </summary>
        public float? DpiY { get; set; }
    }
}
