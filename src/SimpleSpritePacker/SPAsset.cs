/*
 * Serializable sprite-packer records: a pending add or remove action, and entries pairing a source
 * asset with its packed sprite, ordered by name.
 */
using UnityEngine;

namespace SimpleSpritePacker
{
	[System.Serializable]
	public class SPAction
	{
		public enum ActionType
		{
			Sprite_Add,
			Sprite_Remove
		}

		public SPAction.ActionType actionType;
		public Object resource;
		public SPSpriteInfo spriteInfo;
	}

	[System.Serializable]
	public class SPSpriteInfo: System.IComparable<SPSpriteInfo>
	{
		public Object source;
		public Sprite targetSprite;

		/// <summary>
		/// The name of the target sprite, else of the source.
		/// </summary>
		/// <value>The name.</value>
		public string name
		{
			get
			{
				// A name from targetSprite wins over one from source. An entry with neither yields
				// an empty string, so such entries sort first.
				if(targetSprite != null)
				{
					return targetSprite.name;
				}
				else if(source != null)
				{
					return source.name;
				}
				
				return string.Empty;
			}
		}

		/// <summary>
		/// Used for sorting.
		/// </summary>
		/// <value>The size for comparison.</value>
		public Vector2 sizeForComparison
		{
			get
			{
				// Here source takes precedence over targetSprite. A source that is neither a
				// Texture2D nor a Sprite gives zero even when targetSprite is set.
				if(source != null)
				{
					if(source is Texture2D)
					{
						return new Vector2((source as Texture2D).width, (source as Texture2D).height);
					}
					else if(source is Sprite)
					{
						return (source as Sprite).rect.size;
					}
				}
				else if(targetSprite != null)
				{
					return targetSprite.rect.size;
				}
				
				return Vector2.zero;
			}
		}
		
		public int CompareTo(SPSpriteInfo other)
		{
			// Compares names with string.CompareTo, which uses current-culture rules.
			return this.name.CompareTo(other.name);
		}
	}
}
