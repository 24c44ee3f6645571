// Stand-in for the third-party PDF library (Spire.Pdf), which is not served here. The program imports the
// namespace in one file (Modify2CommonCommandsCntroller.ReplaceElements.cs) and calls nothing of it, so it holds one type with no
// members. Not the real library.
namespace Spire.Pdf
{
    public class PdfDocument { }
}
