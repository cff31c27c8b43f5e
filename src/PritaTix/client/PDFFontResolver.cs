using System.IO;
using PdfSharp.Fonts;

namespace PritaTix.client
{
    /// <summary>
    /// PDFsharp finds no system fonts here: every face the report asks for ("Arial", and "等线" in
    /// Chinese) is drawn with DejaVu Sans, Debian's fonts-dejavu-core.
    /// </summary>
    public class PDFFontResolver : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/" + faceName + ".ttf");
        }
    }
}
