namespace ChartboostSDK {

	/// <summary>
	/// Reasons a click can fail; Internal covers any cause not listed.
	/// </summary>
	public enum CBClickError {
		/**
         * The click was not successful because the uriString was invalid.
         */
		UriInvalid,
		/**
         *The click was not successful because the URI could not be handled.
         */
		UriUnrecognized,
		/**
         *The click was not successful because ChartBoost's age gate failed.
         */
		AgeGateFailure,
		/**
         *The click was not successful for an internal reason.
         */
		Internal
	}
}
