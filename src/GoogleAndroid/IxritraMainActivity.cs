/*
 * Android entry activity of the Forms app; its two intent filters let other apps start it through
 * the custom search-image and speech-to-text actions. It copies the result of the activity started
 * with request code 52249 into a static field of IXRITRAXamarinSystemImplementation and passes new
 * intents on to IxritraApkInstaller.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Serilog;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Serilog.Events;
using System.Diagnostics.CodeAnalysis;
using AndroidX.Core.Content;
using Java.Lang;

namespace IXRITRA.XF.Platform.GoogleAndroid
{
    [IntentFilter(
    new[]
    { "com.ixritra.geosight.app.MainActivitySearchImage" },
    Categories = new[]
    { Android.Content.Intent.CategoryBrowsable, Android.Content.Intent.CategoryDefault }
    )]
    [IntentFilter(
    new[]
    { "com.ixritra.geosight.app.MainActivitySpracheInText" },
    Categories = new[]
    { Android.Content.Intent.CategoryBrowsable, Android.Content.Intent.CategoryDefault }
    )]
    public class IxritraMainActivity : FormsAppCompatActivity
    {
	    protected override void OnActivityResult(int requestCode, Android.App.Result resultVal, Intent data)
	    {
		    // An empty string is stored when the result is cancelled or has no matches, so the
		    // reader of the field always gets a value after this request.
		    if (requestCode == 52249)
		    {
			    if (resultVal == Android.App.Result.Ok)
			    {
				    // The speech recognizer's result list is ordered by confidence, so only the
				    // first, best-ranked match is kept.
				    IList<string> matches = data.GetStringArrayListExtra("android.speech.extra.RESULTS");
				    if (matches.Count != 0)
				    {
					    IXRITRAXamarinSystemImplementation.SpracheZuTextRückgabe = matches[0];
				    }
				    else
					    IXRITRAXamarinSystemImplementation.SpracheZuTextRückgabe = "";
			    }
			    else
				    IXRITRAXamarinSystemImplementation.SpracheZuTextRückgabe = "";
		    }

		    base.OnActivityResult(requestCode, resultVal, data);
	    }

	    protected override void OnNewIntent(Intent intent)
	    {
		    // The installer sees each new intent before the base activity handles it.
		    IxritraApkInstaller.OnNewIntent(intent);
		    base.OnNewIntent(intent);
	    }
    }
}
