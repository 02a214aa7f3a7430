/*
 * Describes a measuring range: a display name, a unit, an outer range that decides which values
 * are accepted, an inner suggested range, a special flag and an optional InteractiveTable. The
 * constructors either take both ranges, widen the suggested range by a percentage margin, or make
 * both ranges the same. Several constructors build the name as "min/max unit" and add a translated
 * suffix when the caliber is special. Every field is fixed at construction except the table, which
 * the Table property can replace.
 */
namespace DrareNo.SETLINE2.Devices
{
    using System;
    using System.Data;

    using TRANSLATIONS;
    using Chart;

    public class ZENRETIX_Caliber
    {
        /// <summary>
        /// When a constructor marks the caliber special, the translated suffix is part of this
        /// text, so EqualsTo also compares the suffix.
        /// </summary>
        private readonly string name;
        private readonly string unit;

        /// <summary>
        /// Only these bounds are used by IsAcceptable; the suggested bounds are just stored and
        /// exposed.
        /// </summary>
        private readonly decimal absoluteMin;
        private readonly decimal absoluteMax;

        private readonly decimal suggestedMin;
        private readonly decimal suggestedMax;

        private readonly bool special;

        /// <summary>
        /// Null unless it is given by the table constructor or set through the Table property.
        /// </summary>
        private InteractiveTable table;

        /// <summary>
        /// Keeps the name, unit and special flag of cal and replaces both ranges: min and max
        /// become the suggested bounds, miniMin and maxiMax the absolute ones. The table is not
        /// taken from cal, so the new caliber starts with none.
        /// </summary>
        public ZENRETIX_Caliber(ZENRETIX_Caliber cal, decimal min, decimal max, decimal miniMin, decimal maxiMax)
        {
            this.name = cal.Name;
            this.unit = cal.Unit;

            this.absoluteMin = miniMin;
            this.absoluteMax = maxiMax;

            this.suggestedMin = min;
            this.suggestedMax = max;

            this.special = cal.IsSpecial;
        }

        public ZENRETIX_Caliber(string name, string unit, decimal min, decimal max, decimal miniMin, decimal maxiMax, bool special)
        {
            // A special caliber gets a space and the translated suffix; any other keeps its name
            // unchanged.
            this.name = string.Format("{0}{1}", name, (special ? " " + Trad.GetString("ZENRETIX_SPECIAL_CALIBER") : ""));
            this.unit = unit;

            this.absoluteMin = miniMin;
            this.absoluteMax = maxiMax;

            this.suggestedMin = min;
            this.suggestedMax = max;

            this.special = special;
        }

        /// <summary>
        /// Builds the name from the range, e.g. unit "V", min 0 and max 10 give "0/10 V" before any
        /// suffix.
        /// </summary>
        public ZENRETIX_Caliber(string unit, decimal min, decimal max, decimal miniMin, decimal maxiMax, bool special)
            : this(string.Format("{0}/{1} {2}", min, max, unit), unit, min, max, miniMin, maxiMax, special)
        {
        }

        /// <summary>
        /// This overload always marks the caliber special and appends the translated special
        /// suffix, whatever the name.
        /// </summary>
        /// <summary>
        /// Named caliber with an optional table; the unit is the last word of the name, e.g.
        /// "0..20 mA" gives "mA" (empty when the name has no space).
        /// </summary>
        public ZENRETIX_Caliber(string name, decimal min, decimal max, decimal miniMin, decimal maxiMax, InteractiveTable table)
            : this(name, UnitOf(name), min, max, miniMin, maxiMax, false)
        {
            // Set after the chained constructor has run, since that constructor leaves the table
            // null.
            this.table = table;
        }

        private static string UnitOf(string name)
        {
            // Searching from the end keeps only the last word, so "0 .. 20 mA" still gives "mA".
            int space = name.LastIndexOf(' ');
            return (space < 0) ? "" : name.Substring(space + 1);
        }

        /// <summary>
        /// Always special. p is a percentage of the span: min 0, max 20 and p 10 give a margin of
        /// 2, so the absolute range is -2 to 22.
        /// </summary>
        public ZENRETIX_Caliber(string name, string unit, decimal min, decimal max, decimal p)
        {
            this.name = string.Format("{0} {1}", name, Trad.GetString("ZENRETIX_SPECIAL_CALIBER"));
            this.unit = unit;

            this.absoluteMin = min - (p * (max - min)) / 100;
            this.absoluteMax = max + (p * (max - min)) / 100;

            this.suggestedMin = min;
            this.suggestedMax = max;

            this.special = true;
        }

        public ZENRETIX_Caliber(string name, string unit, decimal min, decimal max, bool special)
        {
            this.name = string.Format("{0}{1}", name, (special ? " " + Trad.GetString("ZENRETIX_SPECIAL_CALIBER") : ""));
            this.unit = unit;

            // The absolute range equals the suggested one, so IsAcceptable accepts exactly the
            // suggested range.
            this.absoluteMin = min;
            this.absoluteMax = max;

            this.suggestedMin = min;
            this.suggestedMax = max;

            this.special = special;
        }

        public ZENRETIX_Caliber(string unit, decimal min, decimal max, bool special)
          : this(string.Format("{0}/{1} {2}", min, max, unit), unit, min, max, special)
        {
        }

        /// <summary>
        /// Same as the overload above with special false, so the name is just "min/max unit".
        /// </summary>
        public ZENRETIX_Caliber(string unit, decimal min, decimal max)
          : this(unit, min, max, false)
        {
        }

        public string Name { get { return name; } }
        public string Unit { get { return unit; } }

        public decimal AbsoluteMinimum { get { return absoluteMin; } }
        public decimal AbsoluteMaximum { get { return absoluteMax; } }

        public decimal SuggestedMinimum { get { return suggestedMin; } }
        public decimal SuggestedMaximum { get { return suggestedMax; } }

        public bool IsSpecial { get { return special; } }

        /// <summary>
        /// Both ends are inclusive.
        /// </summary>
        public bool IsAcceptable(decimal value) { return value >= absoluteMin && value <= absoluteMax; }

        public InteractiveTable Table { get { return table; } set { table = value; } }

        public bool EqualsTo(ZENRETIX_Caliber cal)
        {
            if (cal == null)
                return false;

            // string.CompareTo compares by the current culture.
            if (name.CompareTo(cal.name) != 0)
                return false;

            if (unit.CompareTo(cal.unit) != 0)
                return false;

            if (absoluteMin != cal.absoluteMin || absoluteMax != cal.absoluteMax ||
                suggestedMin != cal.suggestedMin || suggestedMax != cal.suggestedMax ||
                special != cal.special)
                return false;

            // Two missing tables count as equal. A table on only one side makes the calibers
            // unequal; when both have one, InteractiveTable.EqualsTo decides.
            if (table == null && cal.table == null)
                return true;

            if (table != null && cal.table != null)
                return table.EqualsTo(cal.table);
            else
                return false;
        }
    }
}
