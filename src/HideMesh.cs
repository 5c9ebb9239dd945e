/*
 * Hides or shows every object in meshes, and enabling the component hides them at once through
 * OnEnable.
 */
using UnityEngine;

public class HideMesh : MonoBehaviour
{
    public GameObject[] meshes;

    // computer_controller hides the player by enabling this component.
    void OnEnable()
    {
        hide_meshs();
    }

    public void hide_meshs()
    {
        foreach (GameObject mesh in meshes)
        {
            mesh.SetActive(false);
        }
    }

    public void show_mesh()
    {
        foreach (GameObject mesh in meshes)
        {
            mesh.SetActive(true);
        }
    }
}
