// Stand-in for Aspose.Words written for PRIDALOR: shapes and images (image size read through System.Drawing).
using System.Drawing;
using System.IO;

namespace Aspose.Words.Drawing
{
    public enum ShapeType { Image = 75, TextBox = 202, TextPlainText = 136 }
    public enum WrapType { None, Inline, TopBottom, Square, Tight, Through }
    public enum RelativeHorizontalPosition { Margin, Page, Column, Character, LeftMargin, RightMargin }
    public enum RelativeVerticalPosition { Margin, Page, Paragraph, Line, TopMargin, BottomMargin }
    public enum HorizontalAlignment { None, Left, Center, Right, Inside, Outside }
    public enum VerticalAlignment { None, Top, Center, Bottom, Inside, Outside, Inline }
    public enum ImageType { NoImage, Unknown, Emf, Wmf, Pict, Jpeg, Png, Bmp, Gif }

    public class Fill { public Color Color { get; set; } = Color.White; }
    public class TextPath { public string Text { get; set; } = ""; public string FontFamily { get; set; } = "Arial"; }

    public class ImageSize
    {
        internal ImageSize(int wPx, int hPx, double hRes, double vRes) { WidthPixels = wPx; HeightPixels = hPx; HorizontalResolution = hRes; VerticalResolution = vRes; }
        public int WidthPixels { get; }
        public int HeightPixels { get; }
        public double HorizontalResolution { get; }
        public double VerticalResolution { get; }
        public double WidthPoints => WidthPixels * 72.0 / HorizontalResolution;
        public double HeightPoints => HeightPixels * 72.0 / VerticalResolution;
    }

    public class ImageData
    {
        public byte[] ImageBytes { get; private set; }
        public ImageType ImageType { get; private set; } = ImageType.NoImage;
        public ImageSize ImageSize { get; private set; } = new ImageSize(0, 0, 96, 96);
        public bool HasImage => ImageBytes != null;

        public void SetImage(byte[] bytes)
        {
            ImageBytes = bytes;
            using (var img = Image.FromStream(new MemoryStream(bytes)))
            {
                double hr = img.HorizontalResolution > 0 ? img.HorizontalResolution : 96, vr = img.VerticalResolution > 0 ? img.VerticalResolution : 96;
                ImageSize = new ImageSize(img.Width, img.Height, hr, vr);
                var f = img.RawFormat.Guid;
                ImageType = f == System.Drawing.Imaging.ImageFormat.Png.Guid ? ImageType.Png : f == System.Drawing.Imaging.ImageFormat.Jpeg.Guid ? ImageType.Jpeg
                    : f == System.Drawing.Imaging.ImageFormat.Bmp.Guid ? ImageType.Bmp : f == System.Drawing.Imaging.ImageFormat.Gif.Guid ? ImageType.Gif
                    : f == System.Drawing.Imaging.ImageFormat.Emf.Guid ? ImageType.Emf : f == System.Drawing.Imaging.ImageFormat.Wmf.Guid ? ImageType.Wmf : ImageType.Unknown;
            }
        }
        internal ImageData Copy() => (ImageData)MemberwiseClone();
    }

    public abstract class ShapeBase : CompositeNode
    {
        protected ShapeBase(DocumentBase doc) : base(doc) { }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Rotation { get; set; }
        public WrapType WrapType { get; set; } = WrapType.Inline;
        public bool IsInline => WrapType == WrapType.Inline;
        public RelativeHorizontalPosition RelativeHorizontalPosition { get; set; } = RelativeHorizontalPosition.Column;
        public RelativeVerticalPosition RelativeVerticalPosition { get; set; } = RelativeVerticalPosition.Paragraph;
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
    }

    public sealed class Shape : ShapeBase
    {
        public Shape(DocumentBase doc, ShapeType shapeType) : base(doc) { ShapeType = shapeType; }
        public override NodeType NodeType => NodeType.Shape;
        public ShapeType ShapeType { get; }
        public Fill Fill { get; private set; } = new Fill();
        public Color StrokeColor { get; set; } = Color.Black;
        public TextPath TextPath { get; private set; } = new TextPath();
        public ImageData ImageData { get; private set; } = new ImageData();
        public override string GetText() => "";

        internal override void CopyParts(Node src, bool deep)
        {
            base.CopyParts(src, deep);
            var s = (Shape)src;
            Fill = new Fill { Color = s.Fill.Color };
            TextPath = new TextPath { Text = s.TextPath.Text, FontFamily = s.TextPath.FontFamily };
            ImageData = s.ImageData.Copy();
        }
    }
}
