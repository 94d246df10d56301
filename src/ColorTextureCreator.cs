/*
 * Builds a 256 by 256 texture of equal vertical colour stripes from colorArray and saves it as a
 * PNG under the project's data folder, named after the palette.
 */
using System.IO;
using UnityEngine;

public class ColorTextureCreator : MonoBehaviour
{
    public Color[] colorArray;
    public ColorPalettes palette;
    private Texture2D colorTexture;
    public void CreateTexture()
    {
        Texture2D newTexture = new Texture2D(256, 256, TextureFormat.ARGB32,false);
        int colorDivisionWidth = newTexture.width / colorArray.Length;
        for(int i = 0; i < newTexture.height; i++)
        {
            for (int j = 0; j < newTexture.width; j++)
            {
                // With 3 colours each stripe is 85 wide, and column 255 gives index 3, which is
                // clamped to the last colour.
                newTexture.SetPixel(j, i, colorArray[Mathf.Clamp(j/colorDivisionWidth,0,colorArray.Length-1)]);
            }
        }
        newTexture.Apply();

        byte[] newData = newTexture.EncodeToPNG();
        File.WriteAllBytes(Application.dataPath + "/ColorTextures/palette_" + palette.ToString() + ".png", newData); 
    }
}
