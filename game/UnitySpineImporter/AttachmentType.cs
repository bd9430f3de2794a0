namespace UnitySpineImporter{
	/// <summary>
	/// The kind of a Spine attachment, named as in Spine's data format.
	/// </summary>
	public enum AttachmentType{
		region,
		mesh,
		skinnedmesh,
		boundingbox
	}
}
