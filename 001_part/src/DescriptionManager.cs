using UnityEngine;

/// <summary>
/// Each DescriptionId child carries a GUITexture; only the child matching the requested key is
/// shown.
/// </summary>
public class DescriptionManager : MonoBehaviour {

	/*
	 * frame = 0 => mejoas de armas
	 * frame = 1 => mejoras de zanahorias
	 * frame = 2 => mejoras de las monedas
	 * frame = 3 => mejoras de la cantidad de armas equipadas
	 * 
	 */

    public void SetDescription(int fr, int ob, int up)
    {
        // Hides every child first so the previous description never stays visible alongside the
        // new one.
        SetNormal();
        DescriptionId[] ids = gameObject.GetComponentsInChildren<DescriptionId>();
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i].frame == fr
                && ids[i].obj == ob
                && ids[i].upgrade == up)
            {
                ids[i].gameObject.GetComponent<GUITexture>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Returns (coins, bills); if several children match, the last one wins, and no match gives (0,
    /// 0).
    /// </summary>
    public Vector2 GetPrice(int fr, int ob, int up)
    {
        Vector2 answer = Vector2.zero;
        DescriptionId[] ids = gameObject.GetComponentsInChildren<DescriptionId>();
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i].frame == fr
                && ids[i].obj == ob
                && ids[i].upgrade == up)
            {
                answer.x = ids[i].priceCoins;
                answer.y = ids[i].priceBills;
            }
        }
        return answer;
    }

    // Coloca la imagen de la descripción en invisible
    private void SetNormal()
    {
        GUITexture[] texs = gameObject.GetComponentsInChildren<GUITexture>();

        for (int i = 0; i < texs.Length; i++)
        {
            texs[i].enabled = false;
        }
    }
}
