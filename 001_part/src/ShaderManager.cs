/*
 * At startup, every listed material gets shader s when Application.levelCount differs from 8 and
 * NormalShader otherwise. The child tk2dSprite's object is stored in sprite.
 */
using UnityEngine;

public class ShaderManager : MonoBehaviour
{

    public Material[] mat;
    public Shader s;
    public Shader NormalShader;

    GameObject sprite;
    GameObject flare;

    void Start()
    {
        Debug.Log("level " + Application.levelCount);
        if (Application.levelCount != 8)
        {
            sprite = gameObject.GetComponentInChildren<tk2dSprite>().gameObject;
            foreach (Material ma in mat)
            {
                ma.shader = s;
            }
        }
        else
        {
            Debug.Log("No es 8");
            foreach (Material ma in mat)
            {
                ma.shader = NormalShader;
            }
        }
    }
}
