using System;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace DrareNo.SETLINE2
{
	
	/// <summary>
	/// Abstract base class for a functional component of a device.
	/// A device always has one root PropertyStub object. 
	/// The root PropertyStub contains one or more PropertyStub 
	/// objects as sub-stubs.  Each of these sub-stubs may
	/// contain additional sub-stubs, etc.  
	/// </summary>
	public abstract class PropertyStub : IDisposable
	{
		/// <summary>
		/// Registered properties are tracked three ways and Add and the Remove overloads keep all
		/// three in step: properties maps key to property, keys maps property back to key, and
		/// propertiesList keeps insertion order for the Properties getter.
		/// </summary>
		private String propertyName;
		private readonly List<PropertyStub> subStubs = new List<PropertyStub>();
		private readonly Hashtable properties = new Hashtable();
		private readonly Hashtable keys = new Hashtable();
		private readonly List<InteractiveProperty> propertiesList = new List<InteractiveProperty>();
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Name of the stub</param>
		public PropertyStub(String name)
		{
			this.propertyName = name;		
		}
		
		/// <summary>
		/// Disposes of every item containing by this PropertyStub
        /// that is IDisposable.
		/// </summary>
		public virtual void Dispose() 
		{
			// The collections are cleared before the field scan, so a property or sub-stub
			// reachable only through them is not disposed here, only dropped.
			subStubs.Clear();
			properties.Clear();
			keys.Clear();
			propertiesList.Clear();
		
			// GetFields() with no binding flags returns public instance fields only, so only
			// IDisposable values held in public fields of the concrete type are disposed.
			FieldInfo[] fields = this.GetType().GetFields();
			foreach( FieldInfo fi in fields)
			{
				object o = fi.GetValue(this);
				if ( o is IDisposable )
					((IDisposable)o).Dispose();
			}
		}
		
		/// <summary>
		/// Adds an InteractiveProperty
		/// </summary>
		/// <param name="keyName"></param>
		/// <param name="ip"></param>
		protected void Add(String keyName, InteractiveProperty ip) 
		{
			// A key may be used once and a property instance may be registered under one key only;
			// either duplicate throws before anything is stored, so a rejected Add leaves all
			// three collections unchanged.
			if ( properties.Contains(keyName) || keys.Contains(ip))
			{
				throw new ArgumentException();
			}

			properties.Add(keyName, ip);
			keys.Add(ip, keyName);
            propertiesList.Add(ip);
		}
		
		/// <summary>
		/// Removes an InteractiveProperty
		/// </summary>
		/// <param name="keyName"></param>
		protected void Remove(String keyName)
		{
			// An unknown key is ignored rather than rejected.
			if ( properties.Contains(keyName))
			{
				InteractiveProperty o = properties[keyName] as InteractiveProperty;
				propertiesList.Remove(o);
				keys.Remove(o);
				properties.Remove(keyName);
			}
		}

		/// <summary>
		/// Removes an InteractiveProperty
		/// </summary>
		/// <param name="ip"></param>
		protected void Remove(InteractiveProperty ip)
		{
			// A property that was never added is ignored rather than rejected.
			if ( keys.Contains(ip) )
			{
				string k = keys[ip] as string;
				propertiesList.Remove(ip);
				keys.Remove(ip);
				properties.Remove(k);
			}
		}

		/// <summary>
		/// Connects another PropertyStub to this stub. Sub-stubs may
		/// have further sub-stubs.  All stubs are considered when 
		/// GetProperty is called.  Sub-stubs are not considered
		/// for EnableAutoUpdate and EnableAutoWrite.
		/// </summary>
		/// <param name="ps">The stub to link</param>
		protected void Link(PropertyStub ps)
		{
			// Only Link and Unlink take this lock; GetProperty and the PropertyStubs getter read
			// the list without it.
			lock( subStubs )
			{
				subStubs.Add(ps);
			}
		}
		
		/// <summary>
		/// Disconnect a previously linked stub.
		/// </summary>
		/// <param name="ps">The stub to unlink</param>
		protected void Unlink(PropertyStub ps)
		{
			lock( subStubs )
			{
				subStubs.Remove(ps);
			}
		}

		/// <summary>
		/// Gets the key (name) of the InteractiveProperty
		/// </summary>
		/// <param name="ip">The IntarctiveProperty</param>
		/// <returns>The key (name) of the IntarctiveProperty</returns>
		public String GetKeyName(InteractiveProperty ip)
		{
			// Returns null for a property not added to this stub; sub-stubs are not searched.
			return keys[ip] as String;
		}
		
		/// <summary>
		/// Gets a Property (a <see cref="InteractiveProperty"/>) from
		/// this or any of its sub-stubs (themselves <see cref="PropertyStub"/>)
		/// by key (name)
		/// </summary>
		/// <param name="keyName">The key (name) of the <see cref="InteractiveProperty"/>.</param>
		/// <returns>An <see cref="InteractiveProperty"/>or <see ref="null"/> if it cannot be
		/// found.</returns>
		public InteractiveProperty GetProperty(string keyName)
		{
			// The Hashtable indexer returns null for a missing key, so the cast yields null
			// instead of throwing.
			InteractiveProperty found = (InteractiveProperty)properties[keyName];

			if ( found != null )
				return found;
			else
			{
				// Depth-first search in link order: this stub's own properties win, then the first
				// sub-stub subtree holding the key, so a duplicate key deeper or later in the tree
				// is hidden.
				foreach ( PropertyStub ps in subStubs )
				{
					found = ps.GetProperty(keyName);
					if ( found != null )
						return found;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets a list of all interactive properties in this stub.
		/// This does not include those in any sub-stubs.
		/// </summary>
		/// <returns></returns>
		public List<InteractiveProperty> Properties
		{
			get
			{
				// Returns a copy so callers can change the list without touching the registration;
				// the property objects themselves are shared.
				List<InteractiveProperty> properties = new List<InteractiveProperty>();
				properties.AddRange(propertiesList);
				return properties;
			}
		}

		/// <summary>
		/// Gets a list of all propertyStubs in this stub.
		/// Note that these sub-stubs may have substubs of their own.
		/// </summary>
		/// <returns></returns>
		public List<PropertyStub> PropertyStubs
		{
			get
			{
				// Unlike Properties, this returns the live list, so a caller's changes bypass
				// Link, Unlink and their lock.
				return subStubs;
			}
		}

		/// <summary>
		/// Gets the name of the stub.
		/// </summary>
		public virtual String PropertyName
		{
			get { return propertyName; }
			// The setter ignores the value, so the DisplayName setter has no effect unless a
			// subclass overrides PropertyName or DisplayName.
			set { }
		}

		/// <summary>
		/// Gets or sets the displayname. This must be set in sub-classes, for instance in
        /// the class constructor
		/// </summary>
		public virtual String DisplayName
		{
			get { return PropertyName; }
			set { PropertyName = value; }
		}
		
		/// <summary>
		/// Returns a list of <seealso cref="ConfigurationPanel"/> objects associated
		/// with this PropertyStub object.  
		/// <para/>
		/// By default, an empty list is always returned.  Sub-classes which override
		/// this method should provide specific configuration panels.
		/// </summary>
		/// <returns></returns>
		public virtual List<ConfigurationPanel> GetConfigurationPanels()
		{
			List<ConfigurationPanel> cps = new List<ConfigurationPanel>();
			return cps;
		}

		/// <summary>
		/// Returns a list of activities associated with this PropertyStub object.
		/// This list of activities is used by the tree of properties, in which
		/// a button for each activity will appear for each PropertyStub.
		/// Clicking on this button will execute the corresponding Activity.
		/// By default, an empty lsit is always returned.  Sub-classes which
		/// override this method should provide specific Activity instances.
		/// </summary>
		/// <returns></returns>
		public virtual List<Activity> GetActivities()
		{
			List<Activity> acts = new List<Activity>();
			return acts;
		}

		/// <summary>
		/// Imports text from the XmlReader. This method is used for element
		/// values, not attributes.  In an element definition of the form:
		/// <para/>
		/// <![CDATA[
		/// <tag>some text</tag>
		/// ]]>
		/// <para/>
		/// this method is used to get the "some text" value and then place it
		/// in the InteractiveProperty ip.
		/// </summary>
		/// <param name="input">The XmlReader object being used to structure/read the settings file.</param>
		/// <param name="ip">The InteractiveProperty that should receive the information.</param>
		protected void ImportText(XmlReader input, InteractiveString ip)
		{
			// An empty element and a missing text value both reset the property to its default
			// instead of storing an empty string.
			String text = input.ReadString();
			if ( !String.IsNullOrEmpty(text) )
			{
				ip.Update(text);
			}
			else
			{
				ip.Reset();
			}
		}
		
		/// <summary>
		/// A very oft-used method that calls another version of ImportAttribute.
		/// It is requested that ResetIfMissing be set to true.
		/// </summary>
		/// <param name="input"></param>
		/// <param name="attributeName"></param>
		/// <param name="ip"></param>
		protected void ImportAttribute(XmlReader input, String attributeName, InteractiveBoolean ip)
		{
			// Missing attributes reset the property to its default; use the four-argument overload
			// to keep the current value instead.
			ImportAttribute(input, attributeName, ip, true);
		}
		
		/// <summary>
		/// A very oft-used method that calls another version of ImportAttribute.
		/// It is requested that ResetIfMissing be set to true
		/// </summary>
		/// <param name="input"></param>
		/// <param name="attributeName"></param>
		/// <param name="ip"></param>
		protected void ImportAttribute(XmlReader input, String attributeName, InteractiveDecimal ip)
		{
			ImportAttribute(input, attributeName, ip, true);
		}

		/// <summary>
		/// A very oft-used method that calls another version of ImportAttribute.
		/// It is requested that ResetIfMissing be set to true
		/// </summary>
		/// <param name="input"></param>
		/// <param name="attributeName"></param>
		/// <param name="ip"></param>
		protected void ImportAttribute(XmlReader input, String attributeName, InteractiveString ip)
		{
			ImportAttribute(input, attributeName, ip, true);
		}

		/// <summary>
		/// A very oft-used method that calls another version of ImportAttribute.
		/// It is requested that ResetIfMissing be set to true.
		/// </summary>
		/// <param name="input"></param>
		/// <param name="attributeName"></param>
		/// <param name="ip"></param>
		protected void ImportAttribute(XmlReader input, String attributeName, InteractiveList ip)
		{
			ImportAttribute(input, attributeName, ip, true);
		}

		/// <summary>
		/// A very oft-used method that calls another version of ImportAttribute.
		/// It is requested that ResetIfMissing be true.
		/// </summary>
		/// <param name="attributeValue"></param>
		/// <param name="ip"></param>
		internal void ImportAttribute(String attributeValue, InteractiveString ip)
		{
			ImportAttribute(attributeValue, ip, true);
		}
		
		/// <summary>
		/// Imports a boolean property value common in SETLINE settings files.
		/// </summary>
		/// <param name="input"></param>
		/// <param name="attributeName"></param>
		/// <param name="ip"></param>
		/// <param name="resetIfMissing"></param>
		protected void ImportAttribute(XmlReader input, String attributeName, 
			InteractiveBoolean ip, bool resetIfMissing)
		{
			string attr = input.GetAttribute(attributeName);
			// Boolean.Parse accepts only "true" or "false" in any case, with surrounding white
			// space allowed; an empty attribute counts as missing.
			if ( !String.IsNullOrEmpty(attr) )
			{
			    try 
			    {
                    ip.Update(Boolean.Parse(attr));
                    Console.Out.WriteLine("Import {0} = {1}", ip.DisplayName, attr);
			    } 
                catch( FormatException )
			    {
			    	// Not a legal boolean, so reset to default value
			    	ip.Reset();
                    Console.Out.WriteLine("Reset {0} = {1}", ip.DisplayName, ip.Value);
			    } 
			}
			else if ( resetIfMissing )
			{
				ip.Reset();
                Console.Out.WriteLine("Reset {0} = {1}", ip.DisplayName, ip.Value);
			}
		}
		
		/// <summary>
		/// Imports a float property value common in SETLINE settings files.
		/// </summary>
		/// <param name="input"></param>
		/// <param name="attributeName"></param>
		/// <param name="ip"></param>
		/// <param name="resetIfMissing"></param>
		protected void ImportAttribute(XmlReader input, String attributeName, 
			InteractiveDecimal ip, bool resetIfMissing)
		{
			string attr = input.GetAttribute(attributeName);
			// Unlike the boolean and string imports, only a missing attribute counts as missing;
			// an empty string reaches Decimal.Parse, throws FormatException and resets.
			if ( attr != null )
			{
			    try 
			    {
                    // Invariant culture keeps the file format fixed to a '.' decimal separator
                    // regardless of the machine's regional settings, so "1.5" reads as 1.5
                    // everywhere.
                    ip.Update(Decimal.Parse(attr, System.Globalization.CultureInfo.InvariantCulture)); 
                    Console.Out.WriteLine("Import {0} = {1}", ip.DisplayName, attr);
			    } 
                catch( FormatException )
			    {
			    	// Not a legal number, so reset to default value
			    	ip.Reset();
                    Console.Out.WriteLine("Reset {0} = {1}", ip.DisplayName, ip.Value);
			    }   
			}
			else if ( resetIfMissing )
			{
				ip.Reset();
                Console.Out.WriteLine("Reset {0} = {1}", ip.DisplayName, ip.Value);
			}
		}
		
		/// <summary>
		/// Imports a String property value
		/// </summary>
		/// <param name="input"></param>
		/// <param name="attributeName"></param>
		/// <param name="ip"></param>
		/// <param name="resetIfMissing"></param>
		protected void ImportAttribute(XmlReader input, String attributeName, 
			InteractiveString ip, bool resetIfMissing)
		{
			string attr = input.GetAttribute(attributeName);
            ImportAttribute(attr, ip, resetIfMissing);
		}
		
		/// <summary>
		/// Imports a list property value (essentially, a java StringIndex property)
		/// </summary>
		/// <param name="input"></param>
		/// <param name="attributeName"></param>
		/// <param name="ip"></param>
		/// <param name="resetIfMissing"></param>
		protected void ImportAttribute(XmlReader input, String attributeName, 
			InteractiveList ip, bool resetIfMissing)
		{
			// An InteractiveList throws IndexOutOfRangeException when the text is not one of its
			// items; the text is then read again and parsed as an item index instead.
			try 
			{
				ImportAttribute(input, attributeName, (InteractiveString)ip, resetIfMissing);
			}
			catch(IndexOutOfRangeException)
			{
				// Not a value of the list, so the attribute is taken as an index
				string attr = input.GetAttribute(attributeName);
				// An empty or missing value keeps the current value unless resetIfMissing is set;
				// a non-numeric value throws FormatException out of this method, and an index
				// outside the list throws again from Update.
				if (!String.IsNullOrEmpty(attr))
				{
					int index = Int32.Parse(attr);
					ip.Update(index);
					Console.Out.WriteLine("Import {0} = {1}", ip.DisplayName, index);
				}
				else if (resetIfMissing)
				{
					ip.Reset();
					Console.Out.WriteLine("Reset {0} = {1}", ip.DisplayName, ip.Value);
				}
			}
		}
		
		/// <summary>
		/// A method to handle the special case of a string property
		/// that is assigned to a Stringindex (Java concept) and therefore
		/// requires an exception to be thrown and caught, because of 
		/// the unique nature of the enforced 'list' nature of that 
		/// property
		/// </summary>
		/// <param name="attributeValue">The string that we want to assign to
		/// ip (but safely).</param>
		/// <param name="ip">The property in question, most likely a Xxxx.SL2.List that
		/// derives from InteracticveString</param>
		/// <param name="resetIfMissing">Resets the property if the value is missing</param>
		internal void ImportAttribute(String attributeValue, InteractiveString ip, bool resetIfMissing)
		{
            // With resetIfMissing false the value is stored as given, even null or empty, so a
            // missing attribute clears the property instead of keeping the old value.
            if ( !String.IsNullOrEmpty(attributeValue) || !resetIfMissing) 
            {
				ip.Update(attributeValue);
                Console.Out.WriteLine("Import {0} = {1}", ip.DisplayName, attributeValue);
			} 
			else if ( resetIfMissing )
			{
				ip.Reset();
                Console.Out.WriteLine("Reset {0} = {1}", ip.DisplayName, ip.Value);
			}
		}

		/// <summary>
		/// Determines if thread interruption or thread abortion exceptions
		/// need to be explicitly not cached as part of normal operations.
		/// </summary>
		/// <param name="e">The exception being thrown</param>
		/// <returns>true if the exception must not be caught.</returns>
		public static bool DontCatch(Exception e)
		{
			// Callers use this to skip re-firing events on a thread that is being interrupted or
			// aborted; the exception is still rethrown afterwards.
			return e is System.Threading.ThreadInterruptedException ||
				e is System.Threading.ThreadAbortException;
		}
	}
}
