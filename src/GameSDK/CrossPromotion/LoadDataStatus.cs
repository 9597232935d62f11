namespace GameSDK.CrossPromotion {
	/// <summary>
	/// How a load of the catalogue ended: nothing usable, not newer than the one in use, or adopted.
	/// </summary>
	public enum LoadDataStatus {
		Fail,
		IsNewest,
		Complete
	}
}
