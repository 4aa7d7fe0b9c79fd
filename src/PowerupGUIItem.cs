/*
 * Drives one on-screen meter. Show slides it in from the left into the slot given by its rank, and
 * SetValue fills it. Once the meter empties, it slides back out. Each unpaused frame, Update moves
 * the meter toward its slot. When a slide-out lands, it hides the item and asks PowerupsGUI to
 * restack the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerupGUIItem : MonoBehaviour
{
    private const float panelSpacing = 45f;
    private const float moveSpeedX = 1000f;
    private const float moveSpeedY = 300f;
    private const float hiddenX = 180f;

    public Image meterFill;

    /// <summary>
    /// Slot for rank 0, taken from the local position at the first Show. baseSet keeps later calls
    /// from overwriting it.
    /// </summary>
    private Vector3 basePos;
    private bool baseSet;
    private Vector3 target;
    private Vector3 hideModifier;
    private int rank;
    private float maxValue;

    public void Show(int rank)
    {
        if (!baseSet)
        {
            basePos = transform.localPosition;
            baseSet = true;
        }
        gameObject.SetActive(true);
        SetRank(rank);
        // Starts 180 units left of its slot so that Update slides it in.
        transform.localPosition = target + (Vector3.left * hiddenX);
    }

    public void hide()
    {
        gameObject.SetActive(false);
        SetRank(0);
    }

    public void SetRank(int rank)
    {
        this.rank = rank;
        // Each rank sits 45 units below the one before: rank 2 is 90 below basePos.
        target = basePos + (rank * panelSpacing * Vector3.down);
    }

    public void SetValue( float value )
    {
        // maxValue only grows, so the fill is relative to the highest value seen: values 10 then 4
        // give fills of 1 then 0.4.
        if (value >= maxValue)
            maxValue = value;

        meterFill.fillAmount = Mathf.Max(0f, value / maxValue);

        if (meterFill.fillAmount == 0f)
        {
            // Waits 0.1 seconds and checks again, so a refill in that window keeps the item on
            // screen.
            StartCoroutine(WaitAndHide(0.1f));
        }
        else
        {
            hideModifier = Vector3.zero;
        }
    }

    private IEnumerator WaitAndHide(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (meterFill.fillAmount == 0f)
        {
            hideModifier = Vector3.left * hiddenX;
        }
    }

    // Use this for initialization
    void Awake()
    {
        maxValue = 0f;
        SetRank(0);
        hide();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameData.gameState == GameState.PAUSED)
            return;

        Vector3 dest = target + hideModifier;
        if (transform.localPosition != dest)
        {
            // x moves at 1000 and y at 300 units per second, while z jumps straight to the slot.
            transform.localPosition = new Vector3(
                Mathf.MoveTowards(transform.localPosition.x, dest.x, moveSpeedX * Time.deltaTime),
                Mathf.MoveTowards(transform.localPosition.y, dest.y, moveSpeedY * Time.deltaTime),
                dest.z);

            // Arriving with a nonzero hideModifier means a slide-out has finished.
            if (transform.localPosition == dest && hideModifier != Vector3.zero)
            {
                hideModifier = Vector3.zero;
                hide();
                PowerupsGUI.RemoveItem(this);
            }
        }
    }
}
