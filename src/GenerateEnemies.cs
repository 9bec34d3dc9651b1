using UnityEngine;
using System.Collections;
using System.Collections.Generic;




/// <summary>
/// Generador de cubos segun la posicion de 
/// spawning
/// </summary>
public class GenerateEnemies : MonoBehaviour
{

    //Array de posiciones de spawning
    public Transform[] spawnPoints;
    public Transform[] shootingPos;
    //Siguiente gameObject a generar
    public GameObject ObjectToGenerate;
    public GameObject humanPlayer;


    //manejo de oleadas de cubos
    public int nextStreakTime;
    public int totalStreaks;

    //determinar si queremos agregar oleadas de enemigos constantes o solo 1 oleada 
    public bool canNextStreak;

    // Use this for initialization
    void Start()
    {
        //Inicia la coroutina que generara los cubos
        StartCoroutine(GenerateObjects());



        if (canNextStreak)
        {
            // The first wave is not counted in totalStreaks, so up to totalStreaks + 1 waves
            // appear in all.
            StartCoroutine(WaitForNextStreak(nextStreakTime));
        }

    }

    /// <summary>
    /// Coroutina para generar cubos en una posicion especifica
    /// en le arreglo de posiciones.
    /// </summary>
    /// <returns>The objects.</returns>
    IEnumerator GenerateObjects()
    {

        for (int i = 0; i < spawnPoints.Length; i++)
        {

            // The pause comes before each spawn, so the first enemy appears 0.6s after the wave
            // starts.
            yield return new WaitForSeconds(0.6f);

            Vector3 pos = spawnPoints[i].position;

            GameObject objCopy = Instantiate(ObjectToGenerate, pos, Quaternion.identity);
            if (humanPlayer)
            {
                // Index 2 must exist in the prefab's FollowPlayer.totalTargets array, or this
                // throws out of range; the other slots keep whatever the prefab holds.
                objCopy.GetComponent<FollowPlayer>().totalTargets[2] = humanPlayer.transform;

            }
            objCopy.SetActive(true);


        }

    }

    IEnumerator WaitForNextStreak(float time)
    {
        for (int i = 0; i < totalStreaks; i++)
        {
            yield return new WaitForSeconds(time);
            // Waves are not awaited: each is started at the interval, so a wave can overlap the
            // previous one if the interval is shorter than 0.6s times the spawn count.
            StartCoroutine(GenerateObjects());


        }

    }
}
