/*
 * Turns a managed AdRequest into a native iOS request handle. It creates an empty native request
 * through Externs, copies each keyword, test device and extra onto it, forwards the optional
 * fields that are set, then stamps a request agent string and returns the raw pointer.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.iOS {
    internal class Utils {
        public Utils() {
        }

        public static IntPtr BuildAdRequest(AdRequest request) {
            IntPtr bridgedRequest = Externs.GADUCreateRequest();
            foreach (string keyword in request.Keywords) {
                Externs.GADUAddKeyword(bridgedRequest, keyword);
            }
            foreach (string testDevice in request.TestDevices) {
                Externs.GADUAddTestDevice(bridgedRequest, testDevice);
            }
            // Birthday, gender and the child-directed flag are nullable; an unset one is never
            // sent to the native side.
            if (request.Birthday != null) {
                DateTime birthday = (DateTime)request.Birthday;
                // The native call takes the date as three separate integers, not a DateTime.
                Externs.GADUSetBirthday(bridgedRequest,
                                        birthday.Year,
                                        birthday.Month,
                                        birthday.Day);
            }
            if (request.Gender != null) {
                // Gender crosses the boundary as its enum's underlying integer.
                Externs.GADUSetGender(bridgedRequest, (int)request.Gender);
            }
            if (request.TagForChildDirectedTreatment != null) {
                Externs.GADUTagForChildDirectedTreatment(bridgedRequest,
                        (bool)request.TagForChildDirectedTreatment);
            }
            foreach (KeyValuePair<string, string> entry in request.Extras) {
                Externs.GADUSetExtra(bridgedRequest, entry.Key, entry.Value);
            }
            Externs.GADUSetRequestAgent(bridgedRequest, "unity-3.0.3");
            return bridgedRequest;
        }
    }
}
