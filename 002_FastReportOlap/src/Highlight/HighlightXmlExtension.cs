/*
 * Converts continuous highlight kinds and value types to and from the string tokens used in XML.
 * Reading is lenient: unknown or null strings fall back to TwoColorScale or Number. Each by-row
 * and by-column token pair reads as the same value type. Writing always emits the by-row form, so
 * every written token reads back to the value it came from.
 */
namespace FastReport.Olap.Highlight
{
    static class HighlightXMLExtension
    {
        public static ContinuousHighlightKind XmlToContinuousHighlightKind(this string value)
        {
          switch (value)
          {
            case "chkTwoColorScale": return ContinuousHighlightKind.TwoColorScale;
            case "chkThreeColorScale": return ContinuousHighlightKind.ThreeColorScale;
            case "chkBarChart": return ContinuousHighlightKind.BarChart;
            case "chkIconSet": return ContinuousHighlightKind.IconSet;
            default: return ContinuousHighlightKind.TwoColorScale;
          }
        }

        public static ContinuousHighlightValueType XmlToContinuousHighlightValueType(this string value)
        {
          switch (value)
          {
            // The row and column tokens read as the type alone: the line follows the rule's scan
            // direction.
            case "chvBoundByRow":
            case "chvBoundByCol": return ContinuousHighlightValueType.ColumnLimit;
            case "chvNumber": return ContinuousHighlightValueType.Number;
            case "chvPercentByRow":
            case "chvPercentByCol": return ContinuousHighlightValueType.Percent;
            case "chvPercentileByRow":
            case "chvPercentileByCol": return ContinuousHighlightValueType.Percentile;
            default: return ContinuousHighlightValueType.Number;
          }
        }

        public static string ContinuousHighlightKindToXml(this ContinuousHighlightKind value)
        {
          switch (value)
          {
            case ContinuousHighlightKind.TwoColorScale:
              return "chkTwoColorScale";
            case ContinuousHighlightKind.ThreeColorScale:
              return "chkThreeColorScale";
            case ContinuousHighlightKind.BarChart:
              return "chkBarChart";
            case ContinuousHighlightKind.IconSet:
              return "chkIconSet";
            // Named members never reach this branch; an enum value cast from an unlisted integer
            // is written as the two-colour scale.
            default:
              return "chkTwoColorScale";
          }
        }

        public static string ContinuousHighlightValueTypeToXml(this ContinuousHighlightValueType value)
        {
          switch (value)
          {
            // Only the by-row token is written. On reading, chvBoundByCol maps to the same
            // ColumnLimit value, so no direction is stored here.
            case ContinuousHighlightValueType.ColumnLimit:
              return "chvBoundByRow";
            case ContinuousHighlightValueType.Number:
              return "chvNumber";
            case ContinuousHighlightValueType.Percent:
              return "chvPercentByRow";
            case ContinuousHighlightValueType.Percentile:
              return "chvPercentileByRow";
            default:
              return "chvNumber";
          }
        }
    }
}
