using UnityEngine;

public class colorme : MonoBehaviour
{
    public Texture tex;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void change()
	{
        // Accessing material gives this renderer its own material instance, so other objects
        // sharing the material keep their texture.
        GetComponent<Renderer>().material.mainTexture = tex;
	}
}
