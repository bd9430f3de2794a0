/*
 * Serializable skin slot whose attachments array is looked up by name through a lazily built
 * dictionary cache.
 */
using System.Collections.Generic;
using UnityEngine;


namespace UnitySpineImporter{
	[System.Serializable]
	public class SkinSlot
	{
		public string name;
		public GameObject gameObject;
		public SkinSlotAttachment[] attachments;

		private Dictionary<string,SkinSlotAttachment>_attachments;
		
		/// <summary>
		/// Throws KeyNotFoundException for an unknown name, so callers can test with
		/// containsAttachment first.
		/// </summary>
		public SkinSlotAttachment this[string attachmentName]{
			get{
				if(_attachments == null)resetCache();
				return _attachments[attachmentName];
			}
		}

		/// <summary>
		/// The cache is only built when it is null, so call this again after the attachments array
		/// changes; a duplicate name makes Add throw.
		/// </summary>
		public void resetCache(){
			_attachments = new Dictionary<string, SkinSlotAttachment>();
			for (int i = 0; i < attachments.Length; i++) {
				_attachments.Add(attachments[i].name, attachments[i]);
			}
		}

		public bool containsAttachment(string attachmentName){
			if(_attachments == null)resetCache();
			return _attachments.ContainsKey(attachmentName);
		}

	}

	[System.Serializable]
	public class SkinSlotAttachment{
		public string name;
		public GameObject gameObject;
		public SpriteRenderer sprite;
		public string ObPath;
	}
}
