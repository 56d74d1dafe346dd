using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormedorPortalHealthPoints : EntityHealthPoints
{
    private float _targetSize=0;
    private float _maximumSize= 3;

    protected override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(ChangeSizeCoroutine());
    }

    public override void ReceiveDamage(int damageAmount)
    {
        // Each point of damage adds a tenth: a 25 damage hit adds 2.5.
        _targetSize += damageAmount/10f;
        
        // Once past 3 the size is capped and a NormedorPortal is added, only once.
        if(_targetSize>_maximumSize)
        {
          _targetSize=_maximumSize;
          if(GetComponent<NormedorPortal>()==null)
          {
            gameObject.AddComponent<NormedorPortal>();
          }
        }

    }
    
    IEnumerator ChangeSizeCoroutine()
    {
        while (transform.localScale.x < _maximumSize)
        {
            if (transform.localScale.x < _targetSize)
            {
                transform.localScale += Time.deltaTime * Vector3.one * 2;
            }
            yield return null;
        }
    }
}
