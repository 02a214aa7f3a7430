using System;
using System.Collections.Generic;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Static class maintaining a list of known InteractiveObjects associated
	/// with devices on a specific station.  This object is used by several
	/// parts of the software, including its companion
	/// graphical programming system called SetPoint and its communication
	/// subsystem SETLINE.
	/// </summary>
	public static class DeviceRegistry
	{
		/// <summary>
		/// Registration is by reference equality unless InteractiveObject overrides Equals; the
		/// list has no locks, so callers from several threads must order their own access.
		/// </summary>
		private static readonly List<InteractiveObject> registeredObjects = new List<InteractiveObject>();
		
		/// <summary>
		/// Remove all registeredObjects from the registry
		/// </summary>
		public static void UnregisterAll()
		{
			registeredObjects.Clear();
		}
		
		/// <summary>
		/// Adds all registeredObjects to the the registry.
		/// </summary>
		/// <param name="list">The objects to add to the registry</param>
		/// <returns>Always true.</returns>
		public static bool RegisterAll(List<InteractiveObject> list)
		{
			foreach( InteractiveObject io in list )
				Register(io);
			// Duplicates are skipped one by one through Register, so the result is always true.
			return true;
		}
		
		/// <summary>
		/// Adds an InteractiveObject, if not already contained, to the list
		/// of known registeredObjects
		/// </summary>
		/// <param name="io">An known InteractiveObject</param>
		/// <returns>Whether the object was added (false if already registered)</returns>
		public static bool Register( InteractiveObject io )
		{
			if( !registeredObjects.Contains(io) )
			{
				registeredObjects.Add(io);
				return true;
			}
			return false;
		}
        
        /// <summary>
        /// Removes an InteractiveObject from the list of known registeredObjects
        /// </summary>
        /// <param name="io">The InteractiveObject to remove.</param>
        /// <returns>Whether the object was removed (false if it wasn't present originally).</returns>
		public static bool Unregister(InteractiveObject io)
		{
			if( registeredObjects.Contains(io) )
			{
				registeredObjects.Remove(io);
				return true;
			}
           return false;
		}
        
        /// <summary>
        /// Determines whether an InteractiveObject is already registered (known) to the 
        /// SETLINE2 system.
        /// </summary>
        /// <param name="io">The InteractiveObject in question</param>
        /// <returns>Whether it is known to the system (true) or unknown (false)</returns>
		public static bool IsRegistered( InteractiveObject io )
		{
			return registeredObjects.Contains(io);
		}
        
        /// <summary>
        /// Searches all known registeredObjects for instances that match the ones
        /// currently provided by the device.
        /// </summary>        
        /// <returns>A new list of InteractiveObject's that is the intersection 
        /// of the known list and actual list.</returns>
		public static List<InteractiveObject> FindAllDevices()
		{
			// typeof(InteractiveObject) matches every object in the registry, so this returns a
			// copy of the whole list.
			return FindDevicesOfType(typeof(InteractiveObject));
		}
		
		/// <summary>
        /// Searches all known registeredObjects for instances that match the ones
        /// currently provided by the device of type t.  Type t must be a sub-class
        /// of InteractiveObject or the device must return InteractiveObject's.
		/// </summary>
        /// <param name="t">A type token of an InteractiveObject, i.e., typeof(IOBitOutput)</param>
		/// <returns>A new list of InteractiveObject's that is the intersection 
        /// of the known list and actual list.</returns>
		public static List<InteractiveObject> FindDevicesOfType(Type t)
		{
			List<InteractiveObject> found = new List<InteractiveObject>();
			foreach (InteractiveObject io in registeredObjects)
			{
				// IsAssignableFrom accepts the type itself and any subclass, or any implementing
				// class when t is an interface.
				if (t.IsAssignableFrom(io.GetType()))
				{
					found.Add(io);
				}
			}
			return found;
		}

		/// <summary>
		/// Searches all known registeredObjects for instances that match the ones
		/// currently provided by the device of type t.  Type t must be a sub-class
		/// of InteractiveObject or the device must return InteractiveObject's.
		/// </summary>
		/// <param name="t">A type token of an InteractiveObject, i.e., typeof(IOBitOutput)</param>
		/// <param name="strict">Whether the type must explicitly match (true), and hence to
        /// strictly get certain sub-classes only, or is allowed to derived (false).</param>
		/// <returns>A new list of InteractiveObject's that is the intersection 
        /// of the known list and actual list.</returns>
		public static List<InteractiveObject> FindDevicesOfType(Type t, bool strict)
		{
			List<InteractiveObject> unregistered = new List<InteractiveObject>();
			return FindDevicesOfType(t, unregistered, strict);
		}

        /// <summary>
        /// Searches all unknown or known registeredObjects for instances that match the ones
        /// currently provided by the device of type t.  Type t must be a sub-class
        /// of InteractiveObject or the device must return InteractiveObject's.  Additional
        /// unknown or known items may be included in the listing if they do not currently
        /// exist.
        /// </summary>
        /// <param name="t">A type token of an InteractiveObject, i.e., typeof(IOBitOutput)</param>
        /// <param name="unregisteredObjects">Potentially additional objects to consider, but which are not currently registered.</param>
        /// <param name="strict">Whether the type must explicitly match (true), and hence to
        /// strictly get certain sub-classes only, or is allowed to derived (false).</param>
        /// <returns>A new list of InteractiveObject's that is the intersection 
        /// of the known list (and more) and actual list.</returns>
        public static List<InteractiveObject> FindDevicesOfType(Type t, List<InteractiveObject> unregisteredObjects, bool strict)
        {
			// The set merges the registry with the extra objects and drops duplicates, so an
			// object in both appears once.
			Set<InteractiveObject> possibleDevices = new Set<InteractiveObject>();
			Set<InteractiveObject> returnedDevices = new Set<InteractiveObject>();

			// Create a Union-Set of the possible devices from what we know is
			// already registered and what else we already have unregistered:
			// Do not touch anything that was passed in via unregisteredObjects (!)
			possibleDevices.AddRange(registeredObjects);
			possibleDevices.AddRange(unregisteredObjects);

			// Test items 1 by 1
            foreach (InteractiveObject io in possibleDevices)
            {
                // Strict matching needs the exact runtime type; a subclass of t is left out.
                if (strict && t.Equals(io.GetType()))
                {
					returnedDevices.Add(io);
				}
                else if (!strict && t.IsAssignableFrom(io.GetType()))
                {
					returnedDevices.Add(io);
                }
            }
            
			// The result is the set itself, returned as a List<InteractiveObject>; callers get a
			// new list, not the registry.
			return returnedDevices;
		}

        /// <summary>
        /// Finds an interactive object in the system via it's display name
        /// </summary>
        /// <param name="displayName">The display name we are seeking</param>
        /// <returns>An InteractiveObject that matches or null if nothing matches</returns>
        public static InteractiveObject FindDeviceByDisplayName(string displayName)
        {
            foreach (InteractiveObject io in registeredObjects)
            {
                // Ordinal-free culture compare, case-sensitive; the first registered match wins
                // when names repeat.
                if (String.Compare(io.DisplayName, displayName) == 0)
                {
                    return io;
                }
            }
            return null;
        }
	}
}
