/*
 * Posts a feed story through the Facebook SDK, running initialisation and login first when they
 * are still needed. Feed chains the private steps through callbacks. _Init sets the shared _isInit
 * flag, then _Login asks for publish permission. _Feed runs only if login reports success.
 */
using System;
using UnityEngine;


namespace Core {
	public static class FBConector {
		private static bool _isInit = false;

		public static void Feed (string link, string name, string caption, string description) {
			if (!_isInit) {
				_Init (() => {
					_Login ((bool r) => {
						if (r) {
							_Feed (link, name, caption, description);
						}
					});
				});

				return;
			}

			// Init already happened but no session is active, so the post waits for a fresh login.
			if (!FB.IsLoggedIn) {
				_Login ((bool r) => {
					if (r) {
						_Feed (link, name, caption, description);
					}
				});

				return;
			}

			_Feed (link, name, caption, description);
		}

		private static void _Init (Action callback) {
			FB.Init (() => {

				_isInit = true;

				if (callback != null) {
					callback ();
				}
			});
		}

		private static void _Login (Action<bool> callback) {
			FB.Login ("publish_actions", delegate(FBResult result) {
				if (callback != null) {
					// Success needs both an error-free result and FB.IsLoggedIn being true.
					callback (result.Error == null && FB.IsLoggedIn);
				}
			});
		}

		private static void _Feed (string link, string name, string caption, string description, Action<bool> callback = null) {
			// Feed calls this without a callback, so the outcome of the post is not reported.
			FB.Feed (string.Empty, link, name, caption, description, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, delegate(FBResult result) {
				if (callback != null) {
					callback (result.Error == null);
				}
			});
		}
	}
}
