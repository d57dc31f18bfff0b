/*
 * Walks decorative enemies across the screen. Every delay seconds, one idle enemy is picked at
 * random, faced left or right, placed at the matching edge and moved inward each frame. Once it
 * reaches the opposite edge, it returns to the idle pool. listEnemy holds the idle enemies and
 * enemyUseds the moving ones.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
public class EnemyIntro : MonoBehaviour {


    public float limitX;
    public float delay;
    public float speed;

    public List<SkeletonAnimation> listEnemy;

    List<SkeletonAnimation> enemyUseds = new List<SkeletonAnimation>();

    float countTime = 0;
	// Use this for initialization
	void Start () {
        countTime = delay;
        enemyUseds = enemyUseds = new List<SkeletonAnimation>();
	}
	
	void RandomEnemy(){
        if(listEnemy.Count <= 0){
            return;
        }
        int random = Random.Range(0, listEnemy.Count);
        SkeletonAnimation skeleton = listEnemy[random];
        enemyUseds.Add(skeleton);
        listEnemy.Remove(skeleton);

        // A scale of -1 mirrors the sprite and starts it at -limitX; Move subtracts speed times
        // this scale, so it walks toward +limitX.
        int scaling = Random.Range(0, 2) == 0 ? -1 : 1;
        skeleton.transform.localScale = new Vector3(scaling, 1, 1);

        Vector3 pos = skeleton.transform.localPosition;
        skeleton.transform.localPosition = new Vector3(limitX * scaling, pos.y, pos.z);

        // Integer Random.Range excludes its top, so the next delay is 1, 2 or 3 seconds.
        delay = 2 + Random.Range(-1, 2);
    }

    void ReSpawn(SkeletonAnimation enemy)
    {
        enemyUseds.Remove(enemy);
        listEnemy.Add(enemy);
    }

    void Move(){
        for (int i = 0; i < enemyUseds.Count; i++)
        {
            Transform target = enemyUseds[i].transform;
            target.localPosition -= new Vector3(speed * Time.deltaTime * target.localScale.x, 0, 0);
            if(Mathf.Abs(target.localPosition.x) >= limitX){
                ReSpawn(enemyUseds[i]);
                // Stepping back keeps the enemy that shifted into this index from being skipped.
                i--;
            }
        }
    }

    void CountDownSpawn()
    {
        countTime += Time.deltaTime;
        if (countTime >= delay)
        {
            countTime = 0;
            RandomEnemy();
        }
    }
	// Update is called once per frame
    void Update()
    {
        
        CountDownSpawn();
        Move();
    }
}
