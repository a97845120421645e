/*
 * Checks that HistoryCombo.PersistantObject gives the current text first and then the items
 * without duplicates or blank entries, trimmed to MaxHistoryLength. Setting it refills the items
 * and selects the first one, and setting null clears them.
 */
using System.Collections;
using System.Windows.Forms;
using LorbeRio;
using Xunit;

namespace LorbeRio.Tests
{
	public class HistoryComboTests
	{
		[Fact]
		public void PersistantObjectGivesAndRestoresTheHistory()
		{
			using (Form form = new Form())
			{
				HistoryCombo combo = new HistoryCombo();
				form.Controls.Add(combo);
				form.Show();
				combo.Items.AddRange(new object[] { "a", "b", "a", " ", "c", "d", "e" });
				combo.Text = "b";
				// "b" is the current text, so it leads; the second "a" and " " are dropped.
				Assert.Equal(new ArrayList { "b", "a", "c", "d", "e" }, combo.PersistantObject);
				combo.Text = "";
				combo.MaxHistoryLength = 2;
				Assert.Equal(new ArrayList { "a", "b" }, combo.PersistantObject);

				combo.PersistantObject = new ArrayList { "x", "y" };
				Assert.Equal(2, combo.Items.Count);
				Assert.Equal(0, combo.SelectedIndex);
				Assert.Equal("x", combo.Text);

				combo.PersistantObject = null;
				Assert.Empty(combo.Items);
			}
		}
	}
}
