// Stand-in for XNA's GamerServices (Microsoft.Xna.Framework.GamerServices): an app store that
// answers unpaid. The game is always a trial; only a test's own call may set it otherwise.
// No box is shown and no purchase is made: the requests are written to the console.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Alert,
    }

    public static class Guide
    {
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible { get { return false; } }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide: the marketplace was asked for by {0}", player);
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton,
                                                       MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("Guide: {0}\n{1}", title, text);
            IAsyncResult result = new CompletedResult(state);
            if (callback != null)
                callback(result);
            return result;
        }

        /// <summary>
        /// No box was shown, so no button was chosen.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return null;
        }

        private class CompletedResult : IAsyncResult
        {
            public CompletedResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
