/*
 * Collects discrete inputs in a list and gives them 1-based access.
 */
using System;
using System.Collections.Generic;

namespace DrareNo.SETLINE2.Devices
{
    public class ZENRETIX_DiscreteInputArray
    {
        readonly List<ZENRETIX_DiscreteInput> inputs = new List<ZENRETIX_DiscreteInput>();

        public ZENRETIX_DiscreteInputArray()
        {
        }
        public ZENRETIX_DiscreteInputArray(ZENRETIX_DiscreteInput[] array)
        {
            inputs.AddRange(array);
        }

        public void Add(ZENRETIX_DiscreteInput i)
        {
            inputs.Add(i);
        }

        public ZENRETIX_DiscreteInput this[int index]
        {
            get
            {
                // Only 1 to Count is accepted, so index 1 returns inputs[0]; 0 or anything above
                // Count throws.
                if (index < 1 || index > inputs.Count)
                    throw new IndexOutOfRangeException();
                return inputs[index - 1];
            }
        }
    }
}
