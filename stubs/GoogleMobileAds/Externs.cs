// Stand-in for the mobile ads package's native bridge: a handle names a NativeRequest kept here,
// and each call records what it is given into it, so a caller can read it back from Requests.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.iOS
{
	public class NativeRequest
	{
		public List<string> Keywords = new List<string>();
		public List<string> TestDevices = new List<string>();
		public DateTime? Birthday;
		public int? Gender;
		public bool? TagForChildDirectedTreatment;
		public Dictionary<string, string> Extras = new Dictionary<string, string>();
		public string RequestAgent;
	}

	public static class Externs
	{
		public static readonly Dictionary<IntPtr, NativeRequest> Requests = new Dictionary<IntPtr, NativeRequest>();

		public static IntPtr GADUCreateRequest()
		{
			// Each handle here is a count starting at one that keys Requests, unlike the ads
			// package, where this call goes to native code and returns a pointer.
			IntPtr handle = new IntPtr(Requests.Count + 1);
			Requests[handle] = new NativeRequest();
			return handle;
		}

		public static void GADUAddKeyword(IntPtr request, string keyword)
		{
			Requests[request].Keywords.Add(keyword);
		}

		public static void GADUAddTestDevice(IntPtr request, string deviceId)
		{
			Requests[request].TestDevices.Add(deviceId);
		}

		public static void GADUSetBirthday(IntPtr request, int year, int month, int day)
		{
			Requests[request].Birthday = new DateTime(year, month, day);
		}

		public static void GADUSetGender(IntPtr request, int genderCode)
		{
			Requests[request].Gender = genderCode;
		}

		public static void GADUTagForChildDirectedTreatment(IntPtr request, bool childDirectedTreatment)
		{
			Requests[request].TagForChildDirectedTreatment = childDirectedTreatment;
		}

		public static void GADUSetExtra(IntPtr request, string key, string value)
		{
			Requests[request].Extras[key] = value;
		}

		public static void GADUSetRequestAgent(IntPtr request, string requestAgent)
		{
			Requests[request].RequestAgent = requestAgent;
		}
	}
}
