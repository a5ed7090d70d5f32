/*
 * Writes the standard-specific section of a DPA75C report, once as PDF table rows and once as
 * plain text, and both outputs always include the fixed electrode diameter. The "readonly" value
 * picks the layout. With "0", the base class writes its rows or text first and the diameter is
 * appended after them. With any other value, a bold heading goes into row 0 and the diameter into
 * row 1. Electrode codes "0", "1" and "2" are also mapped to localized electrode names.
 */
using System;
using DeviceHandler.DynamicPDF;
using MultiLanguage;
using DeviceHandler.ValueFinder;

namespace DeviceHandler.Norm.DPA75C
{
    class ASTMD1816_97 : NormDPA75C
    {
        /// <summary>
        /// Printed through ToString as "36" in both the PDF cells and the text line, with the
        /// localized millimetre unit beside it.
        /// </summary>
        private const double ElectrodeDiameter = 36;     // mm

        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            RowInfo row;
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                base.AddStandardSpecific(source, tableInfo);
                // With a permanent stirrer, the diameter goes into a new row that starts with an
                // empty three-column cell. Otherwise it is appended to the existing row 9, so the
                // base call must already have produced at least ten rows.
                if (ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1")
                {
                    row = new RowInfo()
                    {
                        Cells =
                        {
                            new CellInfo() { ColumnSpan = 3},
                        }
                    };
                    tableInfo.Rows.Add(row);
                }
                else
                {
                    row = tableInfo.Rows[9];
                }

                row.Cells.Add(new CellInfo(Originator.LangHandAss.ElectrodeDiameter + ":"));
                row.Cells.Add(new CellInfo(ElectrodeDiameter.ToString(), true));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.Mm));
            }
            else
            {
                // This path writes straight into rows 0 and 1, so the caller must supply a table
                // that already holds both rows.
                row = tableInfo.Rows[0];
                row.Cells.Add(new CellInfo(Originator.LangHandAss.StandardSpecific) { ColumnSpan = 3, Font = PDFContentGenerator.GetBoldFont() });
                row = tableInfo.Rows[1];
                row.Cells.Add(new CellInfo(Originator.LangHandAss.ElectrodeDiameter + ":"));
                row.Cells.Add(new CellInfo(ElectrodeDiameter.ToString(), true));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.Mm));
            }
        }

        protected override string GetElectrodeName(string elec)
        {
            // Any code other than "0", "1" or "2", including an empty string, falls through to the
            // unknown-electrodes text.
            if (elec == "0")
                return Originator.LangHandAss.Mushroom;
            else if (elec == "1")
                return Originator.LangHandAss.Ball;
            else if (elec == "2")
                return Originator.LangHandAss.Classic;
            else //Error
                return Originator.LangHandAss.UnknownElectrodes;
        }

        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                base.AddStandardSpecificTxt(ref source, ref content);
                // This produces, for example, "<diameter label>: \t36  <mm label>\r\n", with two
                // spaces before the unit.
                content += String.Format("{0}: \t{1}  {2}\r\n", Originator.LangHandAss.ElectrodeDiameter, ElectrodeDiameter, Originator.LangHandAss.Mm);
            }
            else
            {
                content += Originator.LangHandAss.StandardSpecific + " \r\n\r\n";
                content += String.Format("{0}: \t{1}  {2}\r\n", Originator.LangHandAss.ElectrodeDiameter, ElectrodeDiameter, Originator.LangHandAss.Mm);
            }
        }
    }
}
