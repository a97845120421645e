using System;
using System.Collections;
using System.Reflection;
using LorbeRio;
using Xunit;

namespace LorbeRio.Tests
{
	/// <summary>
	/// Tests that Tester refuses licences that fail to decrypt or are empty, and that a failing
	/// timed check raises LicEvent and Dispose releases the timer.
	/// </summary>
	public class TesterTests
	{
		[Fact]
		public void RefusesLicencesThatDoNotDecryptToTheAnswer()
		{
			ArrayList licences = new ArrayList { "not base64!", Convert.ToBase64String(new byte[32]), "" };
			using (Tester tester = new Tester(licences, "key", "answer"))
				Assert.False(tester.Test());
			using (Tester tester = new Tester(new ArrayList(), "key", "answer"))
				Assert.False(tester.Test());
		}

		[Fact]
		public void FailingTimedCheckRaisesLicEventUntilDisposed()
		{
			Tester tester = new Tester(new ArrayList { "bad" }, "key", "answer");
			int raised = 0;
			tester.LicEvent += delegate { raised++; };

			// The private timer_tick is called through reflection with a null state, so no real
			// timer wait is needed.
			typeof(Tester).GetMethod("timer_tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tester, new object[] { null });
			tester.Dispose();

			Assert.Equal(1, raised);
			// After Dispose the private timer field must be null.
			Assert.Null(typeof(Tester).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tester));
		}
	}
}
