using System;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// A fixed, 1-based view over the array it was given, like ZENRETIX_DiscreteOutputArray.
	/// Later changes to the array show through the indexer.
	/// </summary>
	public class ZENRETIX_AnalogOutputArray
	{
		readonly ZENRETIX_AnalogOutput[] outputs;

		public ZENRETIX_AnalogOutputArray(ZENRETIX_AnalogOutput[] array)
		{
			this.outputs = array;
		}

		public ZENRETIX_AnalogOutput this[int index]
		{
			get
			{
				// Valid indices are 1 to the array length. Index 0 throws.
				if (index < 1 || index > outputs.Length)
					throw new IndexOutOfRangeException();

				return outputs[index - 1];
			}
		}
	}
}
