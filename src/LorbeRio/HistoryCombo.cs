/*
 * Keeps a history of typed strings: reading PersistantObject gives the items without duplicates,
 * current text first, blanks dropped, cut to MaxHistoryLength; assigning a list reloads the items.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LorbeRio
{
	public class HistoryCombo : ComboBox
	{
		public int MaxHistoryLength
		{
			get 
			{
				return _MaxHistoryLength; 
			}
			set
			{
				_MaxHistoryLength = value;
			}
		}

		public ArrayList PersistantObject
		{
			get 
			{
				ArrayList PersistantObject = new ArrayList();
				
				foreach(string itemString in this.Items)
					if (!PersistantObject.Contains(itemString))
						PersistantObject.Add(itemString);
				

				if (!PersistantObject.Contains(this.Text))
					PersistantObject.Insert(0,this.Text);
				else
				{
					// Removing and then inserting moves an existing entry to the front instead of
					// duplicating it.
					PersistantObject.Remove(this.Text);
					PersistantObject.Insert(0,this.Text);
				}

				for (int i = PersistantObject.Count - 1; i > -1; i --)
				{
					try {if (PersistantObject[i].ToString().Trim() == "") PersistantObject.RemoveAt(i); } catch{}
				}

				for (int i = PersistantObject.Count -1; i > -1; i--)
				{
					// With the default of 5, entries at index 5 and above are dropped.
					if (i > _MaxHistoryLength - 1)
						PersistantObject.RemoveAt(i);
				}

				return PersistantObject;
			}
			set 
			{
				this.Items.Clear();

				if (value!=null)
					foreach(string itemstring in value)
						this.Items.Add(itemstring);
				
				if (this.Items.Count > 0)
				{
					// A list from the getter puts the latest text at index 0, so it is selected.
					this.SelectedIndex = 0;
				}
			}
		}

		private int _MaxHistoryLength = 5;
		public HistoryCombo()
		{
		}
	}
}
