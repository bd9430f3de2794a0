/*
 * Serializable holder of an attachment GameObject and its inner sprites with a name-keyed sprite
 * lookup, plus dictionary types that group these by slot name and by skin name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnitySpineImporter
{
	[System.Serializable]
	public class SkinSlotGO
	{
		public GameObject attachmentGO;
		public SpriteRenderer[] innerSprites;

		
		private Dictionary<string,SpriteRenderer>_spriteByName;

		public Dictionary<string,SpriteRenderer> spriteByName{
			get{
				// Built once on first access from innerSprites, keyed by object name; later
				// changes to the array are not picked up.
				if(_spriteByName == null)
				{
					_spriteByName = new Dictionary<string, SpriteRenderer>();
					for (int i = 0; i < innerSprites.Length; i++) {
						_spriteByName.Add(innerSprites[i].name,innerSprites[i]);
					}
				}
				return _spriteByName;
			}
		}
	}

	public class SlotGOByName: Dictionary <string, SkinSlotGO>{

	}

	public class SlotGOByNameBySkinName: Dictionary <string,SlotGOByName>{

	}
}
