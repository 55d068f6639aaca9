using Android.Content;
using Android.Net;

namespace App2
{
    class CommonFunctions
    {
        /// <summary>
        /// Handles toolbar menu choices; only action_rate does anything, and every id reports
        /// handled by returning true.
        /// </summary>
        internal static bool OptionsItemSelected(int id,Context context)
        {
            if (id == Resource.Id.action_rate)
            {
                try
                {
                        // The market scheme needs a store app; if starting it throws, the catch
                        // retries with the web address of the same publisher search.
                        context.StartActivity(new Intent(Intent.ActionView, Uri.Parse("market://search?q=pub:Sample+Studio")));

                    }
                catch
                {
                        context.StartActivity(new Intent(Intent.ActionView, Uri.Parse("http://play.google.com/store/search?q=pub:Sample+Studio")));

                    }
            }
            return true;
        }

        /// <summary>
        /// Adds the category under "type" to the given intent and starts it, except for Exit and
        /// Privacy Policy. The returned intent is the same object passed in.
        /// </summary>
        internal static Intent NavigationItemSelected(Context context,Intent intent,string title, Android.App.Activity activity)
        {
            if (title == "Mountains")
            {
                    intent.PutExtra("type", "mountains");

                }
            else if (title == "Flowers")
            {
                        intent.PutExtra("type", "flowers");

            }
            else if (title == "Water")
            {
           
                        intent.PutExtra("type", "water");

                    }
            else if (title == "Roads")
            {
            
                        intent.PutExtra("type", "roads");

            }
            else if (title == "Others")
                    {
                            intent.PutExtra("type", "others");

                    }
            else if (title == "Privacy Policy")
                    {
                        // Opens only the policy page, not the gallery below.
                        context.StartActivity(new Intent(Intent.ActionView, Uri.Parse("https://apps.example/privacy-policy")));
                        return intent;
                    }

            // A plain if, not part of the chain above: any title that reaches it but Exit,
            // including unknown ones, starts the intent.
            if (title == "Exit")
            {
                    activity.FinishAffinity();
                }
            else
            {
                    context.StartActivity(intent);
                }
            return intent;
        }
    }
}
