// Stand-in of the ex2D sprite plugin for building and running the game scripts here: the sprites
// keep the colour and text they are given; there is no renderer to draw them.
using UnityEngine;

public class exSprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class exSpriteBorder : MonoBehaviour
{
    public Color color = Color.white;
}

public class exSpriteFont : MonoBehaviour
{
    public string text = string.Empty;
    public Color topColor = Color.white;
    public Color botColor = Color.white;

    /// <summary>
    /// ex2D rebuilds the text mesh here; with no renderer, text and colours already are what shows.
    /// </summary>
    public void Commit()
    {
    }
}
