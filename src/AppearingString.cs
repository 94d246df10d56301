/*
 * Types the TextMeshPro text out one character at a time, with an underscore cursor at the end,
 * and can play an FMOD sound while it types. Awake saves the text set in the editor and then
 * blanks the mesh. Appear starts the typing coroutine only once. The coroutine stops the sound
 * when the last character is written or when the curve time runs out, and OnDestroy stops a sound
 * that is still playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace TapBounce{
	public class AppearingString : MonoBehaviour {
		
		/// <summary>
		/// The text set in the editor, copied from the mesh in Awake before the mesh is cleared.
		/// </summary>
		string MessageToWrite;
		int amountOfCharactersWritten = 0;
		/// <summary>
		/// The share of normalized curve time given to each character, which is 1/length. A
		/// 10-character message gets 0.1.
		/// </summary>
		float characterAppearingInterval;
		public ChangeCurve appearingCurve;
		TextMeshPro attachedTextMesh;
		public bool disableOnSomePlatforms;
		public bool isMobile;
		bool hasAppeared = false;
		[FMODUnity.EventRef]
		public string AppearingSoundEffect;
		FMOD.Studio.EventInstance soundEffectInstance;
		// Use this for initialization
		private void Awake()
		{
			attachedTextMesh = GetComponent<TextMeshPro>();


			// Turning the object off does not end Awake, so the text is still saved and blanked.
			// Appear then does nothing, because the object is inactive.
			if(disableOnSomePlatforms && isMobile)
			{
				gameObject.SetActive(false);
			}

			
			MessageToWrite = attachedTextMesh.text;
			characterAppearingInterval = 1f/MessageToWrite.Length;
			attachedTextMesh.text = string.Empty;
			
		}
		void Start () {
			
		}
		void OnDestroy()
		{
			if(soundEffectInstance.isValid())
			{
				soundEffectInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
				soundEffectInstance.release();
			}
		}
		public void Appear()
		{
			// A second call, or a call on an inactive object, does nothing, so typing never
			// restarts.
			if(hasAppeared || !gameObject.activeInHierarchy)
			{
				return;
			}
			StartCoroutine(AppearingCoroutine());
			attachedTextMesh.enabled = true;
			hasAppeared = true;
			if(string.IsNullOrEmpty(AppearingSoundEffect))
			{
				return;
			}
			soundEffectInstance = FMODUnity.RuntimeManager.CreateInstance(AppearingSoundEffect);
			soundEffectInstance.start();
		}
		public void Disappear()
		{
			
		}
		public IEnumerator AppearingCoroutine()
		{
			

			float t =0;
			char[] stringToWrite = new char[MessageToWrite.Length+1];
			attachedTextMesh.text = "_";
			// Character k (counting from 1) appears once t/Lenght >= k*interval. With Lenght 2 and
			// 10 characters, the third appears at t >= 0.6 s. The inner loop can write several
			// characters in one long frame. Empty text never enters the loop.
			while(t<appearingCurve.Lenght && amountOfCharactersWritten < MessageToWrite.Length)
			{
				t+=Time.deltaTime;
				
				while(amountOfCharactersWritten < MessageToWrite.Length && t/appearingCurve.Lenght >= (amountOfCharactersWritten+1)*characterAppearingInterval)
				{
					stringToWrite[amountOfCharactersWritten] = MessageToWrite.ToCharArray()[amountOfCharactersWritten];
					amountOfCharactersWritten++;
					if(amountOfCharactersWritten < MessageToWrite.Length)
					{
						attachedTextMesh.text = stringToWrite.ArrayToString() + "_";
					}else{
						attachedTextMesh.text = stringToWrite.ArrayToString();
					}
				}
				yield return null;
			}

			// This last write removes the cursor, also when the curve time ends before every
			// character is written.
			attachedTextMesh.text = stringToWrite.ArrayToString();
			if(soundEffectInstance.isValid())
			{
				soundEffectInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
				soundEffectInstance.release();
			}
			yield return null;
		}
		
	}
}
