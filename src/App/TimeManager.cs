/*
 * Static time helpers that express local time as whole seconds counted from DateTime's zero tick,
 * and save the last active time on pause and quit.
 */
using System;
using App.Data;

namespace App {
	public class TimeManager : ManagerBase<TimeManager> {
		public static long TimeToLong(DateTime time) {
			// Integer division drops the fraction, so these values are whole seconds.
			return time.Ticks / TimeSpan.TicksPerSecond;
		}

		public static long nowDay {
			// Local midnight of today, on the same seconds scale.
			get{ return TimeToLong(new DateTime(now.Year, now.Month, now.Day)); }
		}

		public static long nowTime {
			get { return DateTime.Now.Ticks / TimeSpan.TicksPerSecond; }
		}

		public static long lastTime {
			get { return Archive.Time.GetLastTime(); }
		}

		public static DateTime now {
			get { return DateTime.Now; }
		}

		public static TimeSpan milliseconds {
			get { return TimeSpan.FromMilliseconds(1); }
		}

		public static TimeSpan seconds {
			get { return TimeSpan.FromSeconds(1); }
		}

		public static TimeSpan minutes {
			get { return TimeSpan.FromMinutes(1); }
		}

		public static TimeSpan hours {
			get { return TimeSpan.FromHours(1); }
		}

		public static TimeSpan days {
			get { return TimeSpan.FromDays(1); }
		}

		/// <summary>
		/// second, minute, hour and day are lengths in seconds: 1, 60, 3600 and 86400.
		/// </summary>
		public static long second {
			get { return 1L; }
		}

		public static long minute {
			get{ return second * 60; }
		}

		public static long hour {
			get{ return minute * 60; }
		}

		public static long day {
			get{ return hour * 24; }
		}

		private void OnApplicationPause(bool pause) {
			if(pause) {
				Archive.Time.SetLastTime();
			}
		}

		private void OnApplicationQuit() {
			Archive.Time.SetLastTime();
		}
	}
}
