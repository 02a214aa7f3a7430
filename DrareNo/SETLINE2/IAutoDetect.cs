using System;
using System.Collections.Generic;

namespace DrareNo.SETLINE2
{
    public interface IAutoDetect
    {
        /// <summary>
        /// The helper adds what it finds to newObjects and records failures in exceptions instead
        /// of throwing them.
        /// </summary>
        void AutoDetect1Helper ( List<InteractiveObject> newObjects, List<Exception> exceptions );
        void AutoDetect2Helper ( Type typeOfStream, List<InteractiveObject> list, object options );

        /// <summary>
        /// May return null when no object attaches to the stream.
        /// </summary>
        InteractiveObject AutoDetect2Helper ( InteractiveStream stream ); // some interfaces can attach automatically to a newly created stream

    }
}
