/*
 * Plays a short three-phase pop on a tk2d sprite as soon as the object starts. It runs an alpha
 * change, then a rise on Y, then the opposite alpha change, each lasting about 0.1 seconds
 * measured with Time.time.
 */
using System.Collections;
using UnityEngine;

public class EffectSmityLevel_UP : MonoBehaviour
{
    public tk2dSprite sprite;


    void Start()
    {
        transform.localPosition = new Vector3(0f, 0f);
        StartCoroutine(ActionExpUp());
    }




    IEnumerator ActionExpUp(){

        float startTime = Time.time;
        float endTime = 0.1f;

        // The sprite starts fully transparent. The first phase uses the 1/0 alpha pair and the
        // last phase the 0/1 pair.
        Color color = new Color(1, 1, 1, 0);
        sprite.color = color;

        while(true){
            float time = Time.time - startTime;

            color.a = Define_Action.ActionFloat(time, endTime, 1, 0);
            sprite.color = color;

            if( time > endTime ){
                break;
            }
            yield return null;
        }

        startTime = Time.time;
        endTime = 0.1f;

        while(true){
            float time = Time.time - startTime;

            // The middle phase changes only local Y, between 0 (set in Start) and 40.
            Define_Action.Position.ActionY(transform, time, endTime, 40f, 0);
            
            if ( time > endTime ){
                break;
            }
            yield return null;
        }


        startTime = Time.time;
        endTime = 0.1f;

        while(true){
            float time = Time.time - startTime;


            color.a = Define_Action.ActionFloat(time, endTime, 0, 1);
            sprite.color = color;

            if( time > endTime ){
                break;
            }
            yield return null;
        }
    }

}
