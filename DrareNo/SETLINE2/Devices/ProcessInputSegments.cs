/*
 * Adapts an input lookup table so callers work in physical units, while the base table stores X as
 * a percentage of the input's caliber range and Y as a power-of-ten scaled value. Update and Write
 * check the arguments and convert both arrays. They then go through the overridden RawUpdate and
 * RawWrite, which pad the table to span 0 to 100 percent before handing it to the base. The
 * getters and min/max properties undo both conversions using the caliber and divider current at
 * read time, so a caliber change alters every value read back.
 */
using System;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Overriden behavior for ProcessInputSegments to be used as slave analog input.
	/// </summary>
	public class ProcessInputSegments : ZENRETIX_InputTable
    {
        /// <summary>
        /// Source of the calibers, the divider and the limit values used in every conversion; the
        /// base receives the same object.
        /// </summary>
        private readonly ZENRETIX_ScalableInput analogInput;

        public ProcessInputSegments(ZENRETIX_ScalableInput ai, string name, decimal[] x, decimal[] y)
            : base(ai, name, x, y)
        {
            analogInput = ai;

            // Stored X is a percentage, so a new lower or higher caliber changes the physical X
            // that readers see; re-raising the update event lets listeners refresh.
            analogInput.MeasuredValueLowerCaliberProperty.PropertyUpdated += new EventHandler(MeasuredValueLowerCaliberProperty_PropertyUpdated);
            analogInput.MeasuredValueHigherCaliberProperty.PropertyUpdated += new EventHandler(MeasuredValueHigherCaliberProperty_PropertyUpdated);
        }

        private void MeasuredValueHigherCaliberProperty_PropertyUpdated(object sender, EventArgs e)
        {
            OnPropertyUpdated();
        }

        private void MeasuredValueLowerCaliberProperty_PropertyUpdated(object sender, EventArgs e)
        {
            OnPropertyUpdated();
        }
        #region ScalableInput Tweak Conversion Methods
        /// <summary>
        /// Maps a physical value onto the caliber span; e.g. calibers 4 and 20 with input 12 give
        /// 100*(12-4)/(20-4) = 50. Equal calibers make the divisor zero, and the decimal division
        /// throws.
        /// </summary>
        private decimal PhysicalInputToPercentage(decimal physicalInput)
        {
            decimal lowerCaliber = analogInput.LowerCaliber;
            decimal higherCaliber = analogInput.HigherCaliber;
            decimal percentage = 100 * (physicalInput - lowerCaliber) / (higherCaliber - lowerCaliber);
            return percentage;
        }

        /// <summary>
        /// Inverse of PhysicalInputToPercentage: with calibers 4 and 20, 50 percent gives 4 +
        /// 50*16/100 = 12.
        /// </summary>
        private decimal PercentageToPhysicalInput(decimal percentage)
        {
            decimal lowerCaliber = analogInput.LowerCaliber;
            decimal higherCaliber = analogInput.HigherCaliber;
            decimal physicalInput = lowerCaliber + percentage * (higherCaliber - lowerCaliber) / 100;
            return physicalInput;
        }

        /// <summary>
        /// Fills new arrays and leaves x and y unchanged. Each Y is multiplied by 10 to the power
        /// FormattedValueDivider, so with divider 2 a value of 1.5 is stored as 150. y is indexed
        /// by the positions of x, so it must be at least as long.
        /// </summary>
        private void Convert(decimal[] x, decimal[] y, out decimal[] percentages, out decimal[] unscaledValues)
        {
            int numberOfPoints = x.Length;
            int numberOfElements = numberOfPoints;
            int start = 0;

            percentages = new decimal[numberOfElements];
            unscaledValues = new decimal[numberOfElements];

            for (int i = 0; i < x.Length; i++)
            {
                percentages[start + i] = PhysicalInputToPercentage(x[i]);
                unscaledValues[start + i] = y[i] * (decimal)Math.Pow(10, analogInput.FormattedValueDivider);
            }
        }
        #endregion

        #region ScalableInput Tweak Segment Methods
        public override void Update(decimal[] x, decimal[] y)
        {
            // Validation runs on the physical arrays, before any conversion.
            CheckArguments(x, y);

            decimal[] percentageX;
            decimal[] unscaledY;

            Convert(x, y, out percentageX, out unscaledY);
            // Dispatches to the override below, so the converted table is also padded before it
            // reaches the base.
            RawUpdate(percentageX, unscaledY);
        }

        public override void Write(decimal[] x, decimal[] y)
        {
            CheckArguments(x, y);

            decimal[] percentageX;
            decimal[] unscaledY;

            Convert(x, y, out percentageX, out unscaledY);
            RawWrite(percentageX, unscaledY);
        }
        

        /// <summary>
        /// Makes the stored table start at 0 and end at 100 percent, filling a missing end with the
        /// raw lower or higher formatted limit as Y. Example: X {10, 60} becomes {0, 10, 60, 100},
        /// X {0, 60} becomes {0, 60, 100}, and an empty X becomes {0, 100}. The head and tail
        /// checks are independent, so a single point {0} gains only a tail.
        /// </summary>
        void FixHeadAndTail(decimal[] srcX, decimal[] srcY, out decimal[] dstX, out decimal[] dstY)
        {
            bool reinsertHead = false;
            bool reinsertTail = false;

            int numberOfPoints = srcX.Length;
            int numberOfElements = numberOfPoints;
            int start = 0;

            
            // With no points, reading srcX[0] would fail, so both ends are added directly.
            if (srcX.Length == 0)
            {
                // two condition to reinsert
                // 1. head: 0 != srcX[0]
                reinsertHead = true;
                // 2. tail: 100 != srcX[size-1]
                reinsertTail = true;

                numberOfElements = 2;
            }
            else
            {
                // first considtion
                if (srcX[0] != 0)
                {
                    reinsertHead = true;
                    numberOfElements++;
                }

                // second condition
                if (srcX[srcX.Length - 1] != 100)
                {
                    reinsertTail = true;
                    numberOfElements++;
                }
            }


            dstX = new decimal[numberOfElements];
            dstY = new decimal[numberOfElements];

            if (reinsertHead)
            {
                dstX[0] = 0;
                dstY[0] = analogInput.FormattedValueLowerLimitProperty.RawValue;
                // Shifts the copied points by one so they follow the inserted head.
                start = 1;

            }


            for (int i = 0; i < srcX.Length; i++)
            {
                dstX[start + i] = srcX[i];
                dstY[start + i] = srcY[i];
            }

            if (reinsertTail)
            {
                // The tail goes in the last slot, which the element count reserved.
                start = numberOfElements - 1;
                dstX[start] = 100;
                dstY[start] = analogInput.FormattedValueHigherLimitProperty.RawValue;
            }
        }


        /// <summary>
        /// Takes arrays already in storage units (percent X, scaled Y); Update reaches it after
        /// conversion, and a direct caller gets the same end padding.
        /// </summary>
        public override void RawUpdate(decimal[] x, decimal[] y)
        {
            decimal[] fixedX;
            decimal[] fixedY;

            FixHeadAndTail(x, y, out fixedX, out fixedY);
            base.RawUpdate(fixedX, fixedY);
        }

        public override void RawWrite(decimal[] x, decimal[] y)
        {
            decimal[] fixedX;
            decimal[] fixedY;

            FixHeadAndTail(x, y, out fixedX, out fixedY);
            base.RawWrite(fixedX, fixedY);
        }
        #endregion

        #region ScalableInput Tweak Access Methods
        /// <summary>
        /// Converts the stored percentage back to physical units with the current calibers.
        /// </summary>
        public override decimal GetX(int index)
        {
            return PercentageToPhysicalInput(base.GetX(index));
        }

        public override decimal GetY(int index)
        {
            decimal storageY = base.GetY(index);
            // Divides by the same power of ten used in Convert; e.g. stored 150 with divider 2
            // reads back as 1.5.
            return storageY / (decimal)Math.Pow(10, analogInput.FormattedValueDivider);
            
        }

        public override decimal XMin
        {
            // Same percentage-to-physical mapping as GetX, applied to the stored extreme.
            get { return PercentageToPhysicalInput(base.XMin); }
        }
        public override decimal XMax
        {
            get { return PercentageToPhysicalInput(base.XMax); }
        }
        public override decimal YMin
        {
            get
            {
                // Y extremes are unscaled the same way as GetY.
                decimal storageY = base.YMin;
                return storageY / (decimal)Math.Pow(10, analogInput.FormattedValueDivider);
            }
        }
        public override decimal YMax
        {
            get
            {
                decimal storageY = base.YMax;
                return storageY / (decimal)Math.Pow(10, analogInput.FormattedValueDivider);
            }
        }
        #endregion
    }
}
