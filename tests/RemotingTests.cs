using System;
using System.IO;
using LorbeRio;
using Xunit;

namespace LorbeRio.Tests
{
	/// <summary>
	/// Runs ClientSideProxiedClass and AnotherProxiedClass through a second AppDomain and checks
	/// the values that come back through the proxy.
	/// </summary>
	public class RemotingTests
	{
		static AppDomain SecondDomain()
		{
			AppDomainSetup setup = new AppDomainSetup();
			// Using the test assembly's folder as the domain's base lets the second domain load
			// the assembly that holds the proxied classes.
			setup.ApplicationBase = Path.GetDirectoryName(typeof(ClientSideProxiedClass).Assembly.Location);
			return AppDomain.CreateDomain("second", null, setup);
		}

		static T Create<T>(AppDomain domain)
		{
			return (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
		}

		[Fact]
		public void ProxiedClassesAnswerThroughTheProxy()
		{
			AppDomain domain = SecondDomain();
			try
			{
				ClientSideProxiedClass proxied = Create<ClientSideProxiedClass>(domain);
				Assert.True(System.Runtime.Remoting.RemotingServices.IsTransparentProxy(proxied));
				int x = 1;
				string text;
				// The test expects 166 as the result, x changed from 1 to 99, and text built from
				// the input, all carried back across the domain boundary.
				Assert.Equal(166, proxied.DoSomething("hi", ref x, out text));
				Assert.Equal(99, x);
				Assert.Equal("this is a returned text=hi", text);
				proxied.IntValue = 12;
				Assert.Equal(12, proxied.IntValue);

				int y = 1;
				Create<AnotherProxiedClass>(domain).DoSomething_01("there", ref y, out text);
				Assert.Equal(99, y);
				Assert.Equal("DoSomething_01, there", text);
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		[Fact]
		public void DelegateDoEventGetsTheInputText()
		{
			// A local instance is used, so the delegate runs in this domain and can set got.
			ClientSideProxiedClass local = new ClientSideProxiedClass();
			object got = null;
			local.DelegateDoEvent += delegate(object obj) { got = obj; };
			int x = 0;
			string text;
			local.DoSomething("input", ref x, out text);
			Assert.Equal("input", got);
		}

		[Fact]
		public void EchoObjectCrossesByValue()
		{
			EchoObject echo = new EchoObject();
			echo.Obj = "payload";
			echo.BounceCnt = 3;
			AppDomain domain = SecondDomain();
			try
			{
				domain.SetData("echo", echo);
				EchoObject back = (EchoObject)domain.GetData("echo");
				// GetData returns a separate instance with equal fields, which shows the object
				// was copied.
				Assert.NotSame(echo, back);
				Assert.Equal("payload", back.Obj);
				Assert.Equal(3, back.BounceCnt);
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}
	}
}
