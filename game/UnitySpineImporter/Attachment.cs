/*
 * Serializable record that ties an attachment's name and AttachmentType to the GameObject built
 * for it.
 */
using System;

namespace UnitySpineImporter{
	[Serializable]
	public class Attachment{
		public string name;
		public AttachmentType type;
		public UnityEngine.GameObject gameObject;
		
		public Attachment(string name, AttachmentType type, UnityEngine.GameObject gameObject){
			this.name = name;
			this.type = type;
			this.gameObject = gameObject;
		}
	}
}
