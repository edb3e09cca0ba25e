namespace ZaldeVio.Contracts.FileSync.Enum
{
	public enum FileSyncActions
	{
		Watch,
		UnWatch,
		Create,
		Modify,
		Delete
	}
}
