/*
 * Compares each encrypted string, run with the key through MTFs.D2, to an expected answer, and
 * repeats the check on a timer. The constructor starts the timer. Each tick that fails raises
 * LicEvent with a null sender and null arguments. Any successful Test disposes the timer, so the
 * checks stop.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Licensing;
using LicenseCodes;
using System.Threading;
namespace LorbeRio {
	public class Tester:IDisposable {
		/// <summary>
		/// The value is in milliseconds: 180000 is three minutes, used as both the first delay and
		/// the period.
		/// </summary>
		private const int timeout=180000;
		private ArrayList lik;
		private string key;
		private string answer;
		private System.EventHandler lic;
		private Timer timer=null;
		public Tester(ArrayList EncryptedLic,string Key,string Answer) {
			lik=EncryptedLic;
			key=Key;
			answer=Answer;
			timer=new Timer(new TimerCallback(timer_tick),null,timeout,timeout);
		}
		public event EventHandler LicEvent{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{lic+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{lic-=value;}
		}
		public bool Test() {
			bool l=false;
			foreach(string o in lik) {
				MTFs dw=new MTFs();
				string h=dw.D2(o,key);
				if(h==answer) {
					l=true;
				}
			}
			if(l && timer!=null) {
				timer.Dispose();
				timer=null;
			}
			return l;
		}
		private void timer_tick(object state) {
			if(!Test() && lic != null) {
				lic(null,null);
			}
		}
		public void Dispose() {
			try {
				timer.Dispose();
				timer=null;
			}
			catch {
				timer=null;
			}
		}
	}
}
