// Part of the Firebase stand-in: starting Firebase in the app.
using System;
using Android.Content;

namespace Firebase
{
    public class FirebaseException : Exception
    {
        public FirebaseException(string message) : base(message) { }
    }

    public class FirebaseApp : Java.Lang.Object
    {
        static FirebaseApp _instance;

        FirebaseApp() { }

        // Whether the phone has Google Play services; without them Firebase cannot start.
        public static bool PlayServicesAvailable { get; set; } = true;

        public static FirebaseApp InitializeApp(Context context)
        {
            if (!PlayServicesAvailable)
                throw new FirebaseException("Google Play services are missing, so the default FirebaseApp cannot be initialized");
            return _instance ?? (_instance = new FirebaseApp());
        }
    }
}
