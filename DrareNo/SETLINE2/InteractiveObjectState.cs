using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// This InteractiveProperty is used to arbitrate and group together
	/// multiple, possibly concurrent, state status for a given
	/// InteractiveObject.
	/// </summary>
	public class InteractiveObjectState : InteractiveProperty
	{
		/// <summary>
		/// Each key appears in at most one of the three lists; SetSilently moves a key from its old
		/// level before adding it to the new one.
		/// </summary>
		private readonly List<Object> normalKeys = new List<Object>();
		private readonly List<Object> warningKeys = new List<Object>();
		private readonly List<Object> errorKeys = new List<Object>();
		/// <summary>
		/// Messages are stored by key; Reset(key) leaves the old text behind, so a key set again
		/// later with the same text reports no change in the text.
		/// </summary>
		private readonly Hashtable stringsForKeys = new Hashtable();

		private readonly Object valueLock = new Object();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="io">The parent object of this property</param>
		/// <param name="name">The name of the property</param>
		/// <param name="readOnly">Whether the property is read-only or not</param>
		public InteractiveObjectState(InteractiveObject io, String name, bool readOnly) : 
			base(io, name, readOnly)
		{
		}
		
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		public override void Reset()
		{
			lock (valueLock)
			{
				normalKeys.Clear();
				warningKeys.Clear();
				errorKeys.Clear();
				stringsForKeys.Clear();
				OnPropertyUpdated();
			}
		}

		private bool ResetSilently(object key, 
			bool removeFromNormals, 
			bool removeFromWarnings, 
			bool removeFromErrors)
		{
			bool changed = false;

			if ( removeFromNormals && normalKeys.Contains(key) )
			{
				normalKeys.Remove(key);
				changed = true;
			}

			if ( removeFromWarnings && warningKeys.Contains(key) )
			{
				warningKeys.Remove(key);
				changed = true;
			}

			if ( removeFromErrors && errorKeys.Contains(key) )
			{
				errorKeys.Remove(key);
				changed = true;
			}

			return changed;
		}

		private bool SetSilently(IOStateLevels cat, Object key, string text)
		{
			bool changed = false;
			bool categoryChanged = false;
			bool messageChanged = false;

			switch(cat)
			{
				case IOStateLevels.NORMAL:
					// The key is taken out of warnings and errors so that it sits only at the
					// normal level.
					changed = ResetSilently(key, false, true, true);
					if (!normalKeys.Contains(key))
					{
						normalKeys.Add(key);
						categoryChanged = true;
					}
					break;
				case IOStateLevels.WARNING:
					changed = ResetSilently(key, true, false, true);
					if (!warningKeys.Contains(key))
					{
						warningKeys.Add(key);
						categoryChanged = true;
					}
					break;
				case IOStateLevels.ERROR:
					changed = ResetSilently(key, true, true, false);
					if (!errorKeys.Contains(key))
					{
						errorKeys.Add(key);
						categoryChanged = true;
					}
					break;
				default:
					throw new ArgumentException();
			}

			string oldString = stringsForKeys[key] as string;
			// String.Compare is culture-sensitive here; the text counts as changed when it differs
			// from the stored one, with null lower than any string.
			if (String.Compare(text, oldString) != 0)
			{
				stringsForKeys[key] = text;
				messageChanged = true;
			}

			return changed || categoryChanged || messageChanged;
		}
		
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="cat"></param>
		/// <param name="key"></param>
		/// <param name="text"></param>
		/// <param name="setReset"></param>
		public void SetReset(IOStateLevels cat, object key, string text, bool setReset)
		{
			if (setReset)
				this.Set(cat, key, text);
			else
				this.Reset(key);
		}


		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="cat"></param>
		/// <param name="key"></param>
		/// <param name="text"></param>
		public void Set(IOStateLevels cat, object key, string text)
		{
			lock ( valueLock )
			{
				// Listeners are told only when the level or the text of the key changed, so
				// repeating the same Set does nothing.
				if ( SetSilently(cat, key, text) )
					OnPropertyUpdated();
			}
		}
		
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="key"></param>
		public void Reset(object key)
		{
			lock ( valueLock )
			{
				if ( ResetSilently(key, true, true, true) )
					OnPropertyUpdated();
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool HasError(object key)
		{
			lock ( valueLock )
			{
				if ( errorKeys.Contains(key) )
					return true;

				return false;
			}
		}
		
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool Has(object key)
		{
			lock ( valueLock )
			{
				// Re-entering valueLock from HasError works because Monitor locks are re-entrant
				// on the same thread.
				if ( HasError(key) )
					return true;
				if ( warningKeys.Contains(key) )
					return true;
				if ( normalKeys.Contains(key) )
					return true;

				return false;
			}
		}

		/// <summary>
		/// Gets the current state of this state variable which is the can be
		/// one of three levels, NORMAL, WARNING, or ERROR
		/// </summary>
		public IOStateLevels State
		{
			get
			{
				lock ( valueLock )
				{
					// Worst level wins: any error gives ERROR, else any warning gives WARNING; no
					// keys at all counts as NORMAL.
					if (errorKeys.Count != 0)
						return IOStateLevels.ERROR;
					if (warningKeys.Count != 0)
						return IOStateLevels.WARNING;
					else
						return IOStateLevels.NORMAL;
				}
			}
		}

		/// <summary>
		/// Gets the current state string which is very human-readable.
		/// </summary>
		public string StateString
		{
			get
			{
				lock ( valueLock )
				{
					StringBuilder sb = new StringBuilder();

					// Only messages from the worst level present are listed, one per line in the
					// order the keys were added; keys without text are skipped.
					if (errorKeys.Count != 0)
					{
						foreach (Object s in errorKeys)
						{
							string errorText = stringsForKeys[s] as string;
							if (!String.IsNullOrEmpty(errorText))
							{
								sb.AppendLine(errorText);
							}
						}
					} 
					else if (warningKeys.Count != 0)
					{
						foreach ( Object s in warningKeys)
						{
							string warningText = stringsForKeys[s] as string;
							if (!String.IsNullOrEmpty(warningText))
							{
								sb.AppendLine(warningText);
							}
						}
					}
					else
					{
						foreach ( Object s in normalKeys)
						{
							string normalText = stringsForKeys[s] as string;
							if (!String.IsNullOrEmpty(normalText))
							{
								sb.AppendLine(normalText);
							}
						}
					}

					return sb.ToString();
				}
			}
		}
	}
}
