/*
 * Represents one day's slot in the daily login reward panel. init looks up the child objects by
 * name only once and stores the reward row and the owner's callback. updateState compares the
 * slot's id with the user's DailyBonusId to choose a state, and the giftState setter shows or
 * hides the claim button and the claimed mark to match. Tapping the claim button marks the slot as
 * claimed and reports its data and local position back to the owner.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusItem : MonoBehaviour
{
	private GameObject received;
	private GameObject receive;
	private LoginPackData packData;
	private Text award;
	private Action<LoginPackData, Vector2> actionCallBack;

	private GiftState _giftState;
	private GiftState giftState
	{
		get
		{
			return _giftState;
		}
		set
		{
            // An unlisted value leaves both children untouched but is still stored.
            switch (value)
            {
                case GiftState.AbleToGet:
                    receive.SetActive(true);
                    received.SetActive(false);
                    break;
                case GiftState.AlreadyGet:
                    receive.SetActive(false);
                    received.SetActive(true);
                    break;
                case GiftState.NotGet:
                    receive.SetActive(false);
                    received.SetActive(false);
                    break;
                default:
                    break;
            }
            _giftState = value;          
		}
	}

	public void init(LoginPackData data, Action<LoginPackData, Vector2> actionCallBack)
	{
		// received being null means setup has not run yet. Later calls, including calls with
		// different data, are ignored.
		if (received == null)
		{
			packData = data;
			received = transform.Find("Received").gameObject;
			receive = transform.Find("Receive").gameObject;
			award = transform.Find("Award").GetComponent<Text>();
			award.text=packData.AwardNum+string.Empty;
			receive.GetComponent<Button>().onClick.AddListener(btnCallBack_Get);
			this.actionCallBack = actionCallBack;
		}
	}	

	private void btnCallBack_Get()
	{
		SoundManager.Manage.playEffectById(1001);
        giftState = GiftState.AlreadyGet;
		if (actionCallBack != null)
		{
			actionCallBack(packData, transform.localPosition);
		}
	}

	public void updateState(bool isCanGetGift)
    {
        // With DailyBonusId 3, slot 3 is claimable only if isCanGetGift is true, slots 1 and 2
        // show as claimed, and slots 4 and up show as not yet available.
        if (packData.id.Equals(User.Mange.DailyBonusId))
        {
            giftState = isCanGetGift ? GiftState.AbleToGet : GiftState.NotGet;
        }
        else if (packData.id < User.Mange.DailyBonusId)
        {
            giftState = GiftState.AlreadyGet;
        }
        else
        {
            giftState = GiftState.NotGet;
        }
    }
}
