/*
 * Paints a car model. Awake loads the rival vinyl textures from Resources and finds the
 * race-number meshes. SetVinyl, SetColor and SetRaceNumber then write textures, colour and number
 * materials onto the body or number renderers. Both body methods handle two layouts: a "Renderer"
 * child holding LOD0 and LOD1 copies, or a bare Racecar_A child. SetColor with blackCar depends on
 * Awake having loaded the rival textures first.
 */
using UnityEngine;

[System.Serializable]
public class CarPaint : MonoBehaviour {

    public GameObject raceNumerO,raceNumerT;
    
    private Texture vinylTex;
    private Texture vinylTexInt;
    
    
    private void Awake()
    {
        // The folder key is the second '_'-separated part of the first vinyl's name, so a name
        // like "Vinyl_B" gives "B" and the path "RaceCarB/Materials/Racecar_B_Paint_rival", plus
        // the same with "_Alpha".
        string path = GameMode.Instance.vinyls[0].name.Split('_')[1];
        
        vinylTex = Resources.Load<Texture>("RaceCar" + path + "/Materials/Racecar_" + path + "_Paint_rival");
        vinylTexInt = Resources.Load<Texture>("RaceCar" + path + "/Materials/Racecar_" + path + "_Paint_rival_Alpha");

        // Inspector references win; the lookup runs only when either one is unassigned, and it
        // searches only under LOD0.
        if (raceNumerO == null || raceNumerT == null)
        {
            raceNumerO = gameObject.transform.FindChild("Renderer/LOD0/Racecar_A/raceNumerO").gameObject;
            raceNumerT = gameObject.transform.FindChild("Renderer/LOD0/Racecar_A/raceNumerT").gameObject;
        }
    }

        public void SetVinyl(int vinyl)
    {

        if (gameObject.transform.FindChild("Renderer") != null)
        {
            // LOD0 and LOD1 each get the same pair of textures, so both detail levels show the
            // same vinyl.
            for (int i = 0; i < 2; i++)
            {
                var bodyRenderer = gameObject.transform.FindChild("Renderer/LOD" + i + "/Racecar_A/Body_Complete").GetComponent<MeshRenderer>();

                bodyRenderer.material.SetTexture("_VinylTex",  GameMode.Instance.vinyls[vinyl] );
                bodyRenderer.material.SetTexture("_VinylTexInt", GameMode.Instance.vinyls_alpha[vinyl]);
            }
            
        }
        else
        {
            MeshRenderer bodyRenderer = gameObject.transform.FindChild("Racecar_A/Body_Complete").GetComponent<MeshRenderer>();
                
            bodyRenderer.material.SetTexture("_VinylTex",  GameMode.Instance.vinyls[vinyl] );
            bodyRenderer.material.SetTexture("_VinylTexInt", GameMode.Instance.vinyls_alpha[vinyl]);
        }
    }

    public void RemoveRaceNumber()
    {
        raceNumerO.SetActive(false);
        raceNumerT.SetActive(false);
    }
    
    public void SetRaceNumber(int number)
    {
        // O takes the ones digit and T the tens digit, so 47 selects racenumbers[7] and
        // racenumbers[4].
        raceNumerO.GetComponent<MeshRenderer>().material = RaceNumbers.Instance.racenumbers[number%10];
        raceNumerT.GetComponent<MeshRenderer>().material = RaceNumbers.Instance.racenumbers[number/10];
    }

    public void SetColor(Color color, bool blackCar)
    {
        Transform rendererTransform = transform.FindChild("Renderer");

        if (rendererTransform != null)
        {

            for (int i = 0; i < 2; i++)
            {
                var body = rendererTransform.FindChild("LOD" + i).FindChild("Racecar_A/Body_Complete").GetComponent<MeshRenderer>();
                // Rival cars also swap in the textures loaded in Awake; the colour is set in
                // either case.
                if (blackCar)
                {
                    body.material.SetTexture("_VinylTex", vinylTex);
                    body.material.SetTexture("_VinylTexInt", vinylTexInt);

                }
                body.material.SetColor("_Color", color);
            }
        }
        else
        {
            transform.FindChild("Racecar_A/Body_Complete").GetComponent<MeshRenderer>().material.SetColor("_Color", color);
        }
    }
}
