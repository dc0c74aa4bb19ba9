/*
 * Two seconds after Start, creates one copy of objGame and prints how many DateTime ticks that
 * took.
 */
using UnityEngine;

public class InstGameObj : MonoBehaviour
{
    public Transform objGame;

    void Start ()
    {
        Invoke("doit", 2f);
    }

    void doit()
    {

        long time = System.DateTime.Now.Ticks;
        for (int i = 0; i < 1; i++)
        {
            Instantiate(objGame);
        }
        print( ""+( System.DateTime.Now.Ticks - time));
    }

	void Update ()
    {
	
	}
}
