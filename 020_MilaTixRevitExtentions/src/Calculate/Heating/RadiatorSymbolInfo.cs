/*
 * Holds a Revit family symbol with its power and length, and renders the three as one
 * semicolon-separated key=value string.
 */
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Calculate.Heating
{
    public class RadiatorSymbolInfo
    {
        public FamilySymbol symbol;
        public double Power;
        public double Length;

        public RadiatorSymbolInfo(FamilySymbol symbol, double Power, double Length)
        {
            this.symbol = symbol;
            this.Power = Power;
            this.Length = Length;
        }

        public override string ToString()
        {
            // A null symbol throws here, and the doubles follow the current culture, so the
            // decimal separator can vary.
            return "symbolId=" + symbol.Id.ToString() + ";Power=" + Power.ToString() + ";Length=" + Length.ToString();
        }
    }
}
