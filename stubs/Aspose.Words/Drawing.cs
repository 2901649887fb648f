// Stand-in for Aspose.Words written for PRIDALOR: shapes and images (image size read through System.Drawing).
using System.Drawing;
using System.IO;

namespace Aspose.Words.Drawing
{
    public enum ShapeType { Image = 75, TextPlainText = 136 }
    public enum WrapType { None, Inline }
    public enum RelativeHorizontalPosition { Page, Column, Character }
    public enum RelativeVerticalPosition { Page, Paragraph }
    public enum HorizontalAlignment { None, Center }
    public enum VerticalAlignment { None, Center }
    public enum ImageType { NoImage, Unknown, Jpeg, Png, Bmp, Gif }

    public class Fill { public Color Color { get; set; } = Color.White; }
    public class TextPath { public string Text { get; set; } = ""; public string FontFamily { get; set; } = "Arial"; }

    public class ImageSize
    {
        internal ImageSize(double wPt, double hPt, double hRes) { WidthPoints = wPt; HeightPoints = hPt; HorizontalResolution = hRes; }
        public double HorizontalResolution { get; }
        public double WidthPoints { get; }
        public double HeightPoints { get; }
    }

    public class ImageData
    {
        public byte[] ImageBytes { get; private set; }
        public ImageType ImageType { get; private set; } = ImageType.NoImage;
        public ImageSize ImageSize { get; private set; } = new ImageSize(0, 0, 96);

        public void SetImage(byte[] bytes)
        {
            ImageBytes = bytes;
            using (var img = Image.FromStream(new MemoryStream(bytes)))
            {
                double hr = img.HorizontalResolution > 0 ? img.HorizontalResolution : 96, vr = img.VerticalResolution > 0 ? img.VerticalResolution : 96;
                ImageSize = new ImageSize(img.Width * 72.0 / hr, img.Height * 72.0 / vr, hr);
                var f = img.RawFormat.Guid;
                ImageType = f == System.Drawing.Imaging.ImageFormat.Png.Guid ? ImageType.Png : f == System.Drawing.Imaging.ImageFormat.Jpeg.Guid ? ImageType.Jpeg
                    : f == System.Drawing.Imaging.ImageFormat.Bmp.Guid ? ImageType.Bmp : f == System.Drawing.Imaging.ImageFormat.Gif.Guid ? ImageType.Gif : ImageType.Unknown;
            }
        }
        internal ImageData Copy() => (ImageData)MemberwiseClone();
    }

    public sealed class Shape : CompositeNode
    {
        public Shape(DocumentBase doc, ShapeType shapeType) : base(doc) { ShapeType = shapeType; }
        public override NodeType NodeType => NodeType.Shape;
        public ShapeType ShapeType { get; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        public WrapType WrapType { get; set; } = WrapType.Inline;
        public bool IsInline => WrapType == WrapType.Inline;
        public RelativeHorizontalPosition RelativeHorizontalPosition { get; set; } = RelativeHorizontalPosition.Column;
        public RelativeVerticalPosition RelativeVerticalPosition { get; set; } = RelativeVerticalPosition.Paragraph;
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public Fill Fill { get; private set; } = new Fill();
        public Color StrokeColor { get; set; } = Color.Black;
        public TextPath TextPath { get; private set; } = new TextPath();
        public ImageData ImageData { get; private set; } = new ImageData();
        /// <summary>
        /// This gives an empty string even when the shape has child nodes, unlike Aspose.Words,
        /// where a shape's text is collected from its child paragraphs.
        /// </summary>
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
