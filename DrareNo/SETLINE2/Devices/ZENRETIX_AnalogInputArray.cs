using System;
using System.Collections.Generic; 

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// An array of inputs (1 to n).
    /// </summary>
    public class ZENRETIX_AnalogInputArray
    {
        /// <summary>
        /// Stored zero-based; the indexer maps the public 1-to-n index onto it.
        /// </summary>
        private readonly List<ZENRETIX_Input> inputs = new List<ZENRETIX_Input>();

        public ZENRETIX_AnalogInputArray() { }

        public ZENRETIX_AnalogInputArray(ZENRETIX_Input[] array)
        {
            inputs.AddRange(array);
        }

        /// <summary>
        /// Ajout un élément
        /// </summary>
        /// <param name="i"></param>
        public void Add(ZENRETIX_Input i)
        {
            inputs.Insert(inputs.Count, i);
        }

        /// <summary>
        /// Accès à l'entrée d'index 1 à n
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ZENRETIX_Input this[int index]
        {
            get
            {
                // Valid indices run from 1 to Count, so 0 and an empty array always throw; index 1
                // returns the first stored input.
                if (index < 1 || index > inputs.Count)
                {
                    throw new IndexOutOfRangeException();
                }
                else
                    return inputs[index - 1];
            }
        }
    }
}
