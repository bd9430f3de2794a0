/*
 * Two-level lookup of attachment GameObjects, keyed first by slot name and then by attachment
 * name.
 */
using System.Collections.Generic;

namespace UnitySpineImporter
{
	public class AttachmentGOByName : Dictionary<string, UnityEngine.GameObject> {}
	
	public class AttachmentGOByNameBySlot : Dictionary<string, AttachmentGOByName> {
		/// <summary>
		/// Returns null instead of throwing when either the slot or the attachment is missing.
		/// </summary>
		public UnityEngine.GameObject tryGetValue(string slotName, string attachmentName){
			if (ContainsKey(slotName) && this[slotName].ContainsKey(attachmentName)) {
				return this[slotName][attachmentName];
			}
			return null;
		}
		
		/// <summary>
		/// Creates the inner map on a slot's first attachment; Dictionary.Add throws for a repeated
		/// attachment name within one slot.
		/// </summary>
		public void add(string slotName, string attachmentName, UnityEngine.GameObject attachmentGO){
			if (ContainsKey(slotName)) {
				this[slotName].Add(attachmentName, attachmentGO);
			} else {
				AttachmentGOByName agoByName = new AttachmentGOByName();
				agoByName.Add(attachmentName, attachmentGO);
				Add(slotName, agoByName);
			}
		}
	}
}
