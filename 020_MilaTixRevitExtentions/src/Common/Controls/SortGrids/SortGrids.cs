using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// Names grids in order: those running along Y by number (1, 2, ...) from left to right, those running along X
    /// by letter (A, B, ...) from bottom to top; with numbersFirst false, the other way round. In an open transaction.
    /// </summary>
    public static class SortGrids
    {
        public static void Sort(Document document, bool numbersFirst, List<string> letters, List<Element> grids)
        {
            letters = letters ?? Enumerable.Range(0, 26).Select(i => ((char)('A' + i)).ToString()).ToList();
            var lines = grids.OfType<Grid>().Where(g => g.Curve != null).ToList();
            var alongY = lines.Where(g => Math.Abs(Dir(g).Y) >= Math.Abs(Dir(g).X)).OrderBy(g => Mid(g).X).ToList();
            var alongX = lines.Except(alongY).OrderBy(g => Mid(g).Y).ToList();
            var numbered = numbersFirst ? alongY : alongX;
            var lettered = numbersFirst ? alongX : alongY;
            // Temporary names first, so no grid takes a name another still has.
            foreach (var g in lines) g.Name = "~" + g.Id.Value;
            for (int i = 0; i < numbered.Count; i++) numbered[i].Name = (i + 1).ToString();
            for (int i = 0; i < lettered.Count; i++) lettered[i].Name = Letter(letters, i);
        }

        private static string Letter(List<string> letters, int i) =>
            i < letters.Count ? letters[i] : Letter(letters, i / letters.Count - 1) + letters[i % letters.Count];

        private static XYZ Dir(Grid g) => (g.Curve.GetEndPoint(1) - g.Curve.GetEndPoint(0)).Normalize();
        private static XYZ Mid(Grid g) => g.Curve.Evaluate(0.5, true);
    }
}
