/*
 * Stretches a background texture to the full screen width, keeping the aspect ratio given by
 * _textureSize, and centres it on a GUITexture added at runtime.
 */
using UnityEngine;

public class BackgroundTextureMaximizer : MonoBehaviour
{
    public Texture _backgroundTexture;
    public Vector2 _textureSize;

    GUITexture _guiTexture;

	void Awake()
    {
        if (_backgroundTexture != null)
        {
            // The ratio is taken before _textureSize is overwritten; for example, 1024x512 gives
            // 2, so a 1280-wide screen gets a height of 640.
            float ratio = _textureSize.x / _textureSize.y;

            _textureSize.x = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth;
            _textureSize.y = _textureSize.x / ratio;

            gameObject.transform.position = new Vector3(0.5f, 0.5f, 0.5f);
            _guiTexture = gameObject.AddComponent<GUITexture>();
            _guiTexture.texture = _backgroundTexture;
            _guiTexture.pixelInset = new Rect(_textureSize.x * -0.5f, _textureSize.y * -0.5f, _textureSize.x, _textureSize.y);
        }
    }
}
