/*
 * Adapts an input lookup table that maps resistance to temperature. Callers pass X in display
 * resistance units and Y in the input's temperature unit, while storage holds scaled resistance
 * and tenths of a degree Celsius. Update and Write validate, convert through Convert, and pass the
 * result to the base methods. Convert also adds caliber-derived points when fewer than two are
 * given. The accessors divide the stored values back and convert Celsius to the current
 * temperature unit.
 */
using System;
using System.Text;


namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Overriden behavior for ResistanceInputSegments to be used as slave analog input.
    /// </summary>
    public class ResistanceInputSegments : ZENRETIX_InputTable
    {
        private readonly ZENRETIX_UniversalInput analogInput;

        public ResistanceInputSegments(ZENRETIX_UniversalInput ai, string name, decimal[] x, decimal[] y)
            : base(ai, name, x, y)
        {
            analogInput = ai;
        }

        #region UniversalInput Tweak Conversion Methods
        /// <summary>
        /// Rewrites the caller's y array in place into Celsius before building the outputs, so the
        /// caller sees converted values afterwards. The outputs always hold at least two points.
        /// </summary>
        private void Convert(decimal[] x, decimal[] y, out decimal[] ohms, out decimal[] tenthOfDegrees)
        {
            int numberOfPoints = x.Length;

            for (int i = 0; i < y.Length; i++)
            {
                y[i] = ZENRETIX_Convert.Convert(y[i], analogInput.TemperatureUnit, ZENRETIX_Input.Units.C);
            }

           

            ZENRETIX_Caliber caliber = analogInput.ResistanceCaliber;

            // With no points, the table becomes the two suggested caliber ends, each with Y set to
            // its scaled ohm value times 10.
            if (numberOfPoints == 0)
            {
                // create X with min - max range of the caliber
                ohms = new decimal[2];
                tenthOfDegrees = new decimal[2];

                ohms[0] = caliber.SuggestedMinimum * analogInput.ResistanceStorageToDisplayScale;
                tenthOfDegrees[0] = ohms[0] * 10;

                ohms[1] = caliber.SuggestedMaximum * analogInput.ResistanceStorageToDisplayScale;
                tenthOfDegrees[1] = ohms[1] * 10;

            }
            else if (numberOfPoints == 1)
            {
                // x[0] is compared before scaling. A lone point at the absolute maximum becomes
                // the upper end, with the suggested minimum placed before it; any other lone point
                // becomes the lower end, with the suggested maximum after it.
                if (x[0] == caliber.AbsoluteMaximum)  // IR 4305 - Use Absolute Max instead of Suggested Max
                // if X is equal to Max create min point
                {
                    ohms = new decimal[2];
                    tenthOfDegrees = new decimal[2];

                    ohms[0] = caliber.SuggestedMinimum * analogInput.ResistanceStorageToDisplayScale;
                    tenthOfDegrees[0] = ohms[0] * 10;

                    ohms[1] = x[0] * analogInput.ResistanceStorageToDisplayScale;
                    tenthOfDegrees[1] = y[0] * 10;

                }
                else
                {
                    ohms = new decimal[2];
                    tenthOfDegrees = new decimal[2];

                    ohms[0] = x[0] * analogInput.ResistanceStorageToDisplayScale;
                    tenthOfDegrees[0] = y[0] * 10;

                    ohms[1] = caliber.SuggestedMaximum * analogInput.ResistanceStorageToDisplayScale;
                    tenthOfDegrees[1] = ohms[1] * 10;

                }
            }
            else
            {
                ohms = new decimal[numberOfPoints];
                tenthOfDegrees = new decimal[numberOfPoints];

                // Example with a scale of 1: the point (100, 25 C) is stored as (100, 250).
                for (int i = 0; i < x.Length; i++)
                {
                    ohms[i] = x[i] * analogInput.ResistanceStorageToDisplayScale;
                    tenthOfDegrees[i] = y[i] * 10;
                }
            }

        }
        #endregion


        #region UniversalInput Tweak Segment Methods
        public override void Update(decimal[] x, decimal[] y)
        {
            CheckArguments(x, y);

            decimal[] ohms;
            decimal[] tenthOfDegrees;

            Convert(x, y, out ohms, out tenthOfDegrees);
            base.Update(ohms, tenthOfDegrees);
        }

        public override void Write(decimal[] x, decimal[] y)
        {
            CheckArguments(x, y);

            decimal[] ohms;
            decimal[] tenthOfDegrees;

            Convert(x, y, out ohms, out tenthOfDegrees);
            base.Write(ohms, tenthOfDegrees);
        }
        #endregion

        #region UniversalInput Tweak Access Methods
        public override decimal GetX(int index)
        {
            // Undoes the multiplication applied in Convert.
            return base.GetX(index) / analogInput.ResistanceStorageToDisplayScale;
        }

        public override decimal GetY(int index)
        {
            // Converts tenths back to degrees Celsius, then to the input's current unit; e.g.
            // stored 250 gives 25 C.
            decimal storageY = base.GetY(index) / (decimal)10;
            return ZENRETIX_Convert.Convert_From_C(storageY, analogInput.TemperatureUnit);
        }

        public override decimal XMin
        {
            // X extremes use the same division as GetX.
            get { return base.XMin / analogInput.ResistanceStorageToDisplayScale; }
        }
        public override decimal XMax
        {
            get { return base.XMax / analogInput.ResistanceStorageToDisplayScale; }
        }

        public override decimal YMin
        {
            get
            {
                // Y extremes undo the tenths and the unit conversion, like GetY.
                decimal tenthOfDegreesC = base.YMin/(decimal)10;
                return ZENRETIX_Convert.Convert_From_C(tenthOfDegreesC, analogInput.TemperatureUnit);
            }
        }

        public override decimal YMax
        {
            get
            {
                decimal tenthOfDegreesC = base.YMax/(decimal)10;
                return ZENRETIX_Convert.Convert_From_C(tenthOfDegreesC, analogInput.TemperatureUnit);
            }
        }
        #endregion
    }
}
