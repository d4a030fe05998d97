/*
 * Runs as a test whose thread forces a garbage collection, pumps pending window messages, sleeps
 * for the milliseconds given at construction and returns 0.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace NorteVex.HDDTestSequence
{
	public class DummyTest : HDDTests
	{
		private int m_SleepMSec;

		public DummyTest(int iSleepMSec)
		{
			this.m_SleepMSec = iSleepMSec;
		}

		public override int RunThread()
		{
			return this.ExcuteDummyTest();
		}

		public int ExcuteDummyTest()
		{
			GC.Collect();
			Application.DoEvents();
			Thread.Sleep(this.m_SleepMSec);
			return 0;
		}
	}
}
