/*
 * Shows one mail in a detail popup and turns the player's button presses into requests to the
 * owning lgMailUiMag. SetShowMailData runs the one-time setup in IniSome if needed, stores the
 * mail and calls UpdateShowUi. UpdateShowUi destroys the previously spawned content, sets the
 * header labels, then picks one of four builders by mail type: system text, reward list, player
 * message or reply input. Each builder ends in UpdataBTShow, which rewires the four action buttons
 * for that type. Callbacks pass the mail id and InListPosid to the manager, so SetInListPosId
 * should be called first; until then they pass -1. Closing plays the tween backwards and tears the
 * popup down in CloseUI once the tween finishes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each public CB_ method is reached by name through SetUseItemButtonCallBack or UIButtonMessage,
/// so renaming one silently breaks its button.
/// </summary>
public class lgOneMailInfoMag : MonoBehaviour {
    //唯一UI管理
    public lgMailUiMag MyMailUiMag;
    /// <summary>
    /// The mail being shown. CloseUI sets it to null. UpdateShowUi then only clears content, but
    /// the CB_ callbacks and UpdataBTShow read its fields without a null check.
    /// </summary>
    public mailBase ShowMailInfo;
    /// <summary>
    /// Played forward by OpenUI and backward by CB_Close. On the backward run its onFinished is
    /// what actually closes the popup.
    /// </summary>
    public UITweener Teeenscale;
    /// <summary>
    /// Index 0 closes, 1 replies and 2 deletes. Index 3 is a shared action button whose callback
    /// and label UpdataBTShow changes per mail type. IniSome wires them only when there are at
    /// least four entries.
    /// </summary>
    public lgInfoItem[] UseBTS; // 0  关闭按钮
    public UILabel Title;
    public UILabel SenderName;
    public UILabel SenderTitle;
    /// <summary>
    /// Parent under which the cloned ContentTxt items are placed.
    /// </summary>
    public GameObject InfoRoot;
    public GameObject ContentItem;
    /// <summary>
    /// Template cloned once per rebuild for the text or reply area. Its localScale is copied to
    /// each clone.
    /// </summary>
    public GameObject ContentTxt;
    /// <summary>
    /// Reward icons spawned by Reward. ClearRewarditem destroys them at the start of the next
    /// Reward call.
    /// </summary>
    private List<GameObject> Rewards = new List<GameObject>();
    /// <summary>
    /// Position of this mail in the manager's list, forwarded with every reply, delete and award
    /// request. It is -1 until SetInListPosId is called.
    /// </summary>
    private int InListPosid = -1;
    /// <summary>
    /// Content items cloned from ContentTxt. ClearMailInfoItemList destroys and empties them on
    /// every rebuild and on close.
    /// </summary>
    private List<lgInfoItem> MailInfoItemList = new List<lgInfoItem>();
    /// <summary>
    /// X, Y (IniRewardH) and Z (IniRewardZ) are used together as the local position of each cloned
    /// content item under InfoRoot.
    /// </summary>
    public float IniRewardX = -203f;
    public float IniRewardZ = 0f;
    public float IniRewardH = 208f;
    public UILabel fujian;
    /// <summary>
    /// Set by IniSome so the button wiring and the added UIButtonMessage happen once per component.
    /// </summary>
    public bool b_hasIniSome;
    public void SetInListPosId(int posid) {
        InListPosid = posid;
    }

    /// <summary>
    /// The mail is stored before UpdateShowUi because every builder reads ShowMailInfo.
    /// </summary>
    public void SetShowMailData(mailBase thismail) {
        if (b_hasIniSome == false) {
            IniSome();
        }
        ShowMailInfo = thismail;
        UpdateShowUi();
    }

    // 打开
    public void OpenUI() {
        // IniSome runs here too, so the buttons are wired even when OpenUI is called before any
        // mail is set.
        if (b_hasIniSome == false) {
            IniSome();
        }
        this.gameObject.SetActive(true);
        if (this.Teeenscale != null) {
            // Drops any close callback left from an earlier CB_Close, so the forward (opening) run
            // doesn't end up calling CloseUI.
            this.Teeenscale.onFinished = null;
            this.Teeenscale.Play(true);
            this.Teeenscale.Reset();
        }
    }

    // 关闭
    public void CloseUI() {
        // The manager is told first, then the mail is cleared, the popup hidden and the spawned
        // content destroyed.
        this.MyMailUiMag.CloseOneMailInfoUI();
        ShowMailInfo = null;
        this.gameObject.SetActive(false);
        ClearMailInfoItemList();
    }

    /// <summary>
    /// Used before each rebuild and on close, so content from the previous mail never stays under
    /// InfoRoot.
    /// </summary>
    private void ClearMailInfoItemList() {
        if (MailInfoItemList != null) {
            for (int i = 0; i < MailInfoItemList.Count; i++) {
                MailInfoItemList[i].gameObject.SetActive(false);
                // Destroy only takes effect at the end of the frame. Detaching first takes the
                // clone out of InfoRoot's children right away.
                MailInfoItemList[i].gameObject.transform.parent = null;
                GameObject.Destroy(MailInfoItemList[i].gameObject);
            }
            MailInfoItemList.Clear();
        }
    }

    //更新

    private void UpdateShowUi() {
        // Old content goes first, so switching from one mail to another never stacks two text
        // areas.
        ClearMailInfoItemList();

        if (ShowMailInfo != null) {
            if (SenderName != null) {
                SenderName.text = ShowMailInfo.sendHost;
            }

            if (Title != null) {
                // Reply and player mails share the same title. A type outside these four keeps
                // whatever title was there before.
                if (ShowMailInfo.type == mailInfo.mailType.mt_public) {
                    Title.text = UIStringMag.inst.s_System;
                } else if (ShowMailInfo.type == mailInfo.mailType.mt_reward) {
                    Title.text = UIStringMag.inst.s_Reward;
                } else if (ShowMailInfo.type == mailInfo.mailType.mt_ReplyPlayer) {
                    Title.text = UIStringMag.inst.s_Content;
                } else if (ShowMailInfo.type == mailInfo.mailType.mt_player) {
                    Title.text = UIStringMag.inst.s_Content;
                }
            }


            // Each branch sets the sender caption and then calls the builder for that type. Every
            // builder finishes by calling UpdataBTShow.
            if (ShowMailInfo.type == mailInfo.mailType.mt_public) {
                if (SenderTitle != null) {
                    SenderTitle.text = UIStringMag.inst.s_SendPlayer;
                }
                UpdataOneSysMailInfo();

            } else if (ShowMailInfo.type == mailInfo.mailType.mt_reward) {
                if (SenderTitle != null) {
                    SenderTitle.text = UIStringMag.inst.s_SendPlayer;
                }
                UpdataOneRewardMailInfo();
            } else if (ShowMailInfo.type == mailInfo.mailType.mt_player) {
                if (SenderTitle != null) {
                    SenderTitle.text = UIStringMag.inst.s_SendPlayer;
                }
                UpdataOneLeaveMsgMailInfo();

            } else if (ShowMailInfo.type == mailInfo.mailType.mt_ReplyPlayer) {
                if (SenderTitle != null) {
                    SenderTitle.text = UIStringMag.inst.s_ReplyPlayer;
                }
                UpdataReplyUi();
            }


        }
    }

    //增加界面元素
    private void IniSome() {
        // fujian must be assigned, since it is written without a null check.
        fujian.text = UIStringMag.inst.fujian;
        b_hasIniSome = true;
        // The strings name public methods on this component. SetUseItemButtonCallBack receives
        // this GameObject as the target.
        if (UseBTS != null && UseBTS.Length >= 4) {
            UseBTS[0].gameObject.SetActive(true);
            UseBTS[1].gameObject.SetActive(true);
            UseBTS[2].gameObject.SetActive(true);
            UseBTS[3].gameObject.SetActive(true);
            UseBTS[0].SetUseItemButtonCallBack(this.gameObject, "CB_Close");
            UseBTS[1].SetUseItemButtonCallBack(this.gameObject, "CB_Reply");
            UseBTS[2].SetUseItemButtonCallBack(this.gameObject, "CB_SendDel");
            UseBTS[3].SetUseItemButtonCallBack(this.gameObject, "CB_Award");
        }
        // A click on the popup's own background calls CB_Close. The b_hasIniSome guard keeps this
        // from adding a second UIButtonMessage, which the GetComponent calls would ignore.
        this.gameObject.AddComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnClick;
        this.gameObject.GetComponent<UIButtonMessage>().functionName = "CB_Close";
        this.gameObject.GetComponent<UIButtonMessage>().target = this.gameObject;

    }





    /// <summary>
    /// This only starts the reverse tween, and ClosePanelCallBack does the real close when it ends.
    /// With no Teeenscale assigned, nothing closes.
    /// </summary>
    public void CB_Close() {
        if (this.Teeenscale != null) {
            this.Teeenscale.onFinished = this.ClosePanelCallBack;
            this.Teeenscale.Play(false);
            this.Teeenscale.Reset();
        }
    }
    /// <summary>
    /// Runs when the reverse tween ends. It closes the popup and turns the close button back on so
    /// it works the next time the popup opens.
    /// </summary>
    private void ClosePanelCallBack(UITweener tween) {
        this.CloseUI();
        UseBTS[0].setItemCanUse(true);
    }

    public void CB_Reply() {
        if (this.MyMailUiMag != null) {
            // The mail id and list position identify the mail. Only the manager acts on them.
            MyMailUiMag.CB_Reply(ShowMailInfo.id, InListPosid);
        }
    }


    public void CB_SendDel() {
        if (this.MyMailUiMag != null) {
            MyMailUiMag.CB_SendDel(ShowMailInfo.id, InListPosid);
        }
    }

    /// <summary>
    /// The award request goes to the manager, then the popup closes through the same tween path as
    /// the close button.
    /// </summary>
    public void CB_Award() {
        if (this.MyMailUiMag != null) {

            MyMailUiMag.CB_Award(ShowMailInfo.id, InListPosid);
        }

        CB_Close();
    }

    /// <summary>
    /// Wired to button 3 for reply mails by UpdataBTShow. It reads the text typed into
    /// Replytxtinfo, which UpdataReplyUi set up.
    /// </summary>
    public void CB_Send() {

        // Turns the send button back on first, so every early return below leaves it usable.
        UseBTS[3].setItemCanUse(true);
        string content = Replytxtinfo.GetDataStr();
        // A blank reply shows notice DT118 and sends nothing.
        if (content == string.Empty) {

            NoticeMsg.Ins.CallNoticeMsg("DT118", 0);
            return;
        }

        if (Replytxtinfo.MaskPanel != null) {
            lgUIInputExpand tempinput = Replytxtinfo.MaskPanel.GetComponent<lgUIInputExpand>();
            if (tempinput != null) {

                string str2 = tempinput.text;

                // If the text still equals the input's default text, the player typed nothing new.
                // Notice DT119 is shown instead.
                if (tempinput.defaultText == content) {
                    tempinput.label.supportEncoding = true;
                    NoticeMsg.Ins.CallNoticeMsg("DT119", 0);
                    return;
                }


            }
        }
        string boutDirty = string.Empty;
        // boutDirty receives the checked text. Sending needs this check to return true and
        // CheckBanName2Hao to leave boutDirty unchanged. Note that the original content, not
        // boutDirty, is what gets sent.
        bool haveChar = UIStringMag.inst.CheckStringHasInFontAddReplace(content, UIStringMag.inst.ReplaceStr, out boutDirty);
        if (haveChar) {
            string str2 = randomName.CheckBanName2Hao(boutDirty);
            if (str2 == boutDirty) {
                if (this.MyMailUiMag != null) {

                    // The cast needs the shown mail to be a mailPlayer at runtime, or it throws
                    // InvalidCastException. Its world_id is the reply target.
                    mailPlayer tempsendui = (mailPlayer)ShowMailInfo;
                    MyMailUiMag.CB_Send(tempsendui.world_id, content);
                }

            } else {
                // The filtered text replaces the input so the player sees what changed, and notice
                // DT100 explains why nothing was sent.
                Replytxtinfo.Data.text = str2;
                NoticeMsg.Ins.CallNoticeMsg("DT100", 0);
            }
        } else {
            // When the first check fails, the text is still filtered and written back, with the
            // same DT100 notice.
            boutDirty = randomName.CheckBanName2Hao(boutDirty);
            Replytxtinfo.Data.text = boutDirty;
            NoticeMsg.Ins.CallNoticeMsg("DT100", 0);
        }
    }


    /// <summary>
    /// Builds a read-only text view of the mail's describe. It does the same steps as
    /// UpdataOneLeaveMsgMailInfo.
    /// </summary>
    private void UpdataOneSysMailInfo() {
        // The reward block and its text are hidden. Only UpdataOneRewardMailInfo turns them back
        // on.
        Content_Item.SetActive(false);
        Content_TXT.SetActive(false);
        GameObject newcontenttx = GameObject.Instantiate(ContentTxt) as GameObject;
        newcontenttx.transform.parent = InfoRoot.transform;
        newcontenttx.transform.localPosition = new Vector3(IniRewardX, IniRewardH, IniRewardZ);
        newcontenttx.transform.localScale = ContentTxt.transform.localScale;

        lgInfoItem tempinfo = newcontenttx.GetComponent<lgInfoItem>();
        if (tempinfo != null) {
            tempinfo.SetShow(ShowMailInfo.describe);
            tempinfo.SetLabelUse(1, false);

            // The clone is tracked so the next rebuild or CloseUI destroys it.
            MailInfoItemList.Add(tempinfo);
            // The mask panel is hidden and its input component disabled, so the text can't be
            // edited.
            tempinfo.SetMaskPanelShow(false);
            if (tempinfo.MaskPanel != null) {
                lgUIInputExpand tempinputtt = tempinfo.MaskPanel.GetComponent<lgUIInputExpand>();
                if (tempinputtt != null) {
                    tempinputtt.enabled = false;
                }
            }

        }
        UpdataBTShow();
    }
    /// <summary>
    /// Clipping panel around the reward content. UpdataOneRewardMailInfo moves it back to x 0, y 0
    /// before each layout.
    /// </summary>
    public GameObject Panel_Content_Clipping;
    /// <summary>
    /// 领取奖励界面
    /// </summary>
    public UILabel Label_Content_TXT;

    /// <summary>
    /// Holds the reward icon grids. It is placed just below the reward text.
    /// </summary>
    public GameObject Content_Item;

    public GameObject Content_TXT;

    /// <summary>
    /// Shows the reward text, puts the item block below it, fills the icons through Reward and sets
    /// the buttons. The cast needs the shown mail to be a mailReward.
    /// </summary>
    private void UpdataOneRewardMailInfo() {
        Content_Item.SetActive(true);
        Content_TXT.SetActive(true);
        mailReward r = (mailReward)ShowMailInfo;

        Label_Content_TXT.text = r.describe;
        //调整底部文本的位置
        float thisY = 0f;
        // Text height is relativeSize.y times the label's Y scale, and the block sits 75 units
        // below it. Example: relativeSize.y 3 and scale 20 give -60 - 75 = -135.
        thisY = -Label_Content_TXT.relativeSize.y * Label_Content_TXT.transform.localScale.y - 75;
        // Keeps z, but resets x and y so an earlier scroll offset doesn't shift the new layout.
        Panel_Content_Clipping.transform.localPosition = new Vector3(0, 0, Panel_Content_Clipping.transform.localPosition.z);
        Content_Item.transform.localPosition = new Vector3(Content_Item.transform.localPosition.x, thisY, Content_Item.transform.localPosition.z);
        Reward(r.exReward);
        UpdataBTShow();
    }

    /// <summary>
    /// Marks the shown reward mail as claimed. Button 3 then changes from claim to close. Other
    /// mail types are left alone.
    /// </summary>
    public void RewardSucc() {
        if (ShowMailInfo != null) {
            if (ShowMailInfo.type == mailInfo.mailType.mt_reward) {
                ShowMailInfo.is_open = true;
                UpdataBTShow();
            }
        }
    }

    /// <summary>
    /// First sets every button to the defaults (delete and feedback labels, buttons 1 to 3 visible
    /// and enabled), then hides or rewires per type. Button 0 is never touched. Player mails keep
    /// reply and delete and hide button 3. System, reward and reply mails hide reply and delete and
    /// reuse button 3.
    /// </summary>
    public void UpdataBTShow() {

        UseBTS[2].SetUseBTLabel(UIStringMag.inst.delete);
        UseBTS[1].SetUseBTLabel(UIStringMag.inst.feedback);
        UseBTS[1].gameObject.SetActive(true);
        UseBTS[2].gameObject.SetActive(true);
        UseBTS[3].gameObject.SetActive(true);
        UseBTS[1].setItemCanUse(true);
        UseBTS[2].setItemCanUse(true);
        UseBTS[3].setItemCanUse(true);
        if (ShowMailInfo.type == mailInfo.mailType.mt_public) {
            UseBTS[1].gameObject.SetActive(false);
            UseBTS[2].gameObject.SetActive(false);
            UseBTS[3].SetUseItemButtonCallBack(this.gameObject, "CB_Close");
            UseBTS[3].SetUseBTLabel(UIStringMag.inst.s_Enter);
        } else if (ShowMailInfo.type == mailInfo.mailType.mt_reward) {
            UseBTS[1].gameObject.SetActive(false);
            UseBTS[2].gameObject.SetActive(false);

            // An unclaimed reward uses button 3 to claim. After RewardSucc sets is_open, the same
            // button just closes.
            if (ShowMailInfo.is_open == false) {
                UseBTS[3].SetUseItemButtonCallBack(this.gameObject, "CB_Award");
                UseBTS[3].SetUseBTLabel(UIStringMag.inst.s_Award);
            } else {
                UseBTS[3].SetUseItemButtonCallBack(this.gameObject, "CB_Close");
                UseBTS[3].SetUseBTLabel(UIStringMag.inst.s_Enter);
            }
        } else if (ShowMailInfo.type == mailInfo.mailType.mt_player) {
            UseBTS[3].gameObject.SetActive(false);
        } else if (ShowMailInfo.type == mailInfo.mailType.mt_ReplyPlayer) {
            UseBTS[1].gameObject.SetActive(false);
            UseBTS[2].gameObject.SetActive(false);
            // For a reply mail, button 3 calls CB_Send.
            UseBTS[3].SetUseItemButtonCallBack(this.gameObject, "CB_Send");
            UseBTS[3].SetUseBTLabel(UIStringMag.inst.s_Send);

        }
    }

    /// <summary>
    /// Shows a player's message as read-only text. It builds the same way as a system mail, and
    /// UpdataBTShow then leaves the reply and delete buttons visible.
    /// </summary>
    private void UpdataOneLeaveMsgMailInfo() {
        Content_Item.SetActive(false);
        Content_TXT.SetActive(false);
        GameObject newcontenttx = GameObject.Instantiate(ContentTxt) as GameObject;
        newcontenttx.transform.parent = InfoRoot.transform;
        newcontenttx.transform.localPosition = new Vector3(IniRewardX, IniRewardH, IniRewardZ);
        newcontenttx.transform.localScale = ContentTxt.transform.localScale;

        lgInfoItem tempinfo = newcontenttx.GetComponent<lgInfoItem>();

        if (tempinfo != null) {
            tempinfo.SetShow(ShowMailInfo.describe);
            tempinfo.SetLabelUse(1, false);

            MailInfoItemList.Add(tempinfo);
            tempinfo.SetMaskPanelShow(false);
            if (tempinfo.MaskPanel != null) {
                lgUIInputExpand tempinputtt = tempinfo.MaskPanel.GetComponent<lgUIInputExpand>();
                if (tempinputtt != null) {
                    tempinputtt.enabled = false;
                }
            }

        }
        UpdataBTShow();
    }
    /// <summary>
    /// Input item of the current reply view, which CB_Send reads. UpdataReplyUi replaces it on each
    /// rebuild.
    /// </summary>
    public lgInfoItem Replytxtinfo;
    /// <summary>
    /// Builds an editable text area with the ContentTip placeholder and a length limit of
    /// mailMgr.Ins.send_mag_len. Unlike the read-only builders, it leaves the mask panel and input
    /// enabled.
    /// </summary>
    private void UpdataReplyUi() {
        Content_Item.SetActive(false);
        Content_TXT.SetActive(false);
        GameObject newcontenttx = GameObject.Instantiate(ContentTxt) as GameObject;
        newcontenttx.transform.parent = InfoRoot.transform;
        newcontenttx.transform.localPosition = new Vector3(IniRewardX, IniRewardH, IniRewardZ);
        newcontenttx.transform.localScale = ContentTxt.transform.localScale;

        newcontenttx.GetComponent<lgInfoItem>().Data.text = UIStringMag.inst.ContentTip;
        Replytxtinfo = newcontenttx.GetComponent<lgInfoItem>();
        if (Replytxtinfo != null) {

            Replytxtinfo.SetLabelUse(0, false);
            Replytxtinfo.SetDataMaxChars(mailMgr.Ins.send_mag_len);
            // Tracked like the other clones, so closing or rebuilding destroys the input too.
            MailInfoItemList.Add(Replytxtinfo);

        }
        UpdataBTShow();
    }

    public GameObject Currency_UIGrid;
    public GameObject Item_Currency_Prefab;
    public GameObject Inventory_UIGrid;
    public GameObject Item_Inventory_Prefab;

    /// <summary>
    /// Currency icons go into Currency_UIGrid. All other rewards go into Inventory_UIGrid, which
    /// starts at (-82, 153) and moves down 45 for each nonzero currency. Example: diamonds and
    /// coins both present put it at y 153 - 90 = 63.
    /// </summary>
    private void Reward(rewardContent _Reward) {
        float A = -82;
        float B = 153;
        float C = 0;
        Inventory_UIGrid.transform.localPosition = new Vector3(A, B, C);
        // Icons from an earlier reward mail are removed before new ones are added.
        ClearRewarditem();
        ////钻石
        if (_Reward.diamand > 0) {
            B -= 45;
            Inventory_UIGrid.transform.localPosition = new Vector3(A, B, C);
            GameObject item = GameObject.Instantiate(Item_Currency_Prefab) as GameObject;
            // The currency prefab needs children named IMG, Label_Num and Label_Name, or FindChild
            // returns null and this line throws.
            item.transform.FindChild("IMG").GetComponent<UISprite>().spriteName = "UI_Icon_Currency_Gem";
            item.transform.FindChild("Label_Num").GetComponent<UILabel>().text = " x" + _Reward.diamand;
            item.transform.FindChild("Label_Name").GetComponent<UILabel>().text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("diamand");
            item.transform.parent = Currency_UIGrid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            Rewards.Add(item);
            // Removing the clone's own UIPanel lets its widgets draw through the grid's panel and
            // clipping.
            if (item.GetComponent<UIPanel>() != null) {
                Destroy(item.GetComponent<UIPanel>());
            }
        }
        ////金币
        if (_Reward.coin > 0) {
            B -= 45;
            Inventory_UIGrid.transform.localPosition = new Vector3(A, B, C);
            GameObject item = GameObject.Instantiate(Item_Currency_Prefab) as GameObject;
            item.transform.FindChild("IMG").GetComponent<UISprite>().spriteName = "UI_Icon_Currency_GoldCoin";
            item.transform.FindChild("Label_Num").GetComponent<UILabel>().text = " x" + _Reward.coin.ToString();
            item.transform.FindChild("Label_Name").GetComponent<UILabel>().text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("HaveUnion21");
            item.transform.parent = Currency_UIGrid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            Rewards.Add(item);
            if (item.GetComponent<UIPanel>() != null) {
                Destroy(item.GetComponent<UIPanel>());
            }
        }
        ////名望
        if (_Reward.repute > 0) {
            B -= 45;
            Inventory_UIGrid.transform.localPosition = new Vector3(A, B, C);
            GameObject item = GameObject.Instantiate(Item_Currency_Prefab) as GameObject;
            item.transform.FindChild("IMG").GetComponent<UISprite>().spriteName = "UI_Icon_Currency_LotOfFame_Alpha";
            item.transform.FindChild("Label_Num").GetComponent<UILabel>().text = " x" + _Reward.repute.ToString();
            item.transform.FindChild("Label_Name").GetComponent<UILabel>().text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Prestige");
            item.transform.parent = Currency_UIGrid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            Rewards.Add(item);

            if (item.GetComponent<UIPanel>() != null) {
                Destroy(item.GetComponent<UIPanel>());
            }
        }
        ////功德
        if (_Reward.merit > 0) {
            B -= 45;
            Inventory_UIGrid.transform.localPosition = new Vector3(A, B, C);
            GameObject item = GameObject.Instantiate(Item_Currency_Prefab) as GameObject;
            item.transform.FindChild("IMG").GetComponent<UISprite>().spriteName = "UI_Icon_Currency_LotOfCredit_Alpha";
            item.transform.FindChild("Label_Num").GetComponent<UILabel>().text = " x" + _Reward.merit.ToString();
            item.transform.FindChild("Label_Name").GetComponent<UILabel>().text = Multiplex_Language_Control.Ins.GetLanguage_ByKey("Prestige");
            item.transform.parent = Currency_UIGrid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            Rewards.Add(item);
            if (item.GetComponent<UIPanel>() != null) {
                Destroy(item.GetComponent<UIPanel>());
            }
        }



        //////灵魂宝石//////
        if (_Reward.list_soul.Count > 0) {
            // Quality indexes both frame tables. The atlas always comes from entry 0, so every
            // sprite in a table must be in that one atlas.
            for (int i = 0; i < _Reward.list_soul.Count; i++) {
                GameObject item = GameObject.Instantiate(Item_Inventory_Prefab) as GameObject;
                item.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                item.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[_Reward.list_soul[i].item_data.quality];
                item.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                item.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[_Reward.list_soul[i].item_data.quality];
                item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(_Reward.list_soul[i].item_data.icon_atlas);
                item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = _Reward.list_soul[i].item_data.icon_spriteName;
                // A press on the icon opens the soul item's info popup through UIOnPressEvent.
                item.AddComponent<UIOnPressEvent>().SetItem(item, _Reward.list_soul[i].item_data);
                item.transform.parent = Inventory_UIGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                Rewards.Add(item);

                if (item.GetComponent<UIPanel>() != null) {
                    Destroy(item.GetComponent<UIPanel>());
                }
            }
        }
        //展示宝宝
        if (_Reward.list_thisBaby.Count > 0) {
            // Reward heroes use the hero frame tables and their prop data for quality and icon.
            for (int i = 0; i < _Reward.list_thisBaby.Count; i++) {
                GameObject item = GameObject.Instantiate(Item_Inventory_Prefab) as GameObject;
                item.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Edge[0]);
                item.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.HeroQuality_Head_Edge[_Reward.list_thisBaby[i].prop.quality];
                item.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.HeroQuality_Head_Bottom[0]);
                item.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.HeroQuality_Head_Bottom[_Reward.list_thisBaby[i].prop.quality];
                item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(_Reward.list_thisBaby[i].prop.icon_atlas);
                item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = _Reward.list_thisBaby[i].prop.icon_spriteName;
                item.AddComponent<UIOnPressEvent>().SetItem(item, _Reward.list_thisBaby[i]);
                item.transform.parent = Inventory_UIGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                Rewards.Add(item);

                if (item.GetComponent<UIPanel>() != null) {
                    Destroy(item.GetComponent<UIPanel>());
                }
            }
        }
        //神装
        if (_Reward.list_thisGodEquip.Count > 0) {
            for (int i = 0; i < _Reward.list_thisGodEquip.Count; i++) {
                GameObject item = GameObject.Instantiate(Item_Inventory_Prefab) as GameObject;
                item.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                item.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[_Reward.list_thisGodEquip[i].quality];
                item.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                item.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[_Reward.list_thisGodEquip[i].quality];
                item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(_Reward.list_thisGodEquip[i].icon_atlas);
                item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = _Reward.list_thisGodEquip[i].icon_spriteName;
                // God equipment is cast to itemData for the popup, which is shown at the TOP
                // position.
                item.AddComponent<UIOnPressEvent>().SetItem(item, (itemData)_Reward.list_thisGodEquip[i], UIOnPressPopPanel.DisplayPosition.TOP);
                item.transform.parent = Inventory_UIGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                Rewards.Add(item);

                if (item.GetComponent<UIPanel>() != null) {
                    Destroy(item.GetComponent<UIPanel>());
                }
            }
        }

        //itemResource
        if (_Reward.itemResourceList.Count > 0) {
            for (int i = 0; i < _Reward.itemResourceList.Count; i++) {
                GameObject item = GameObject.Instantiate(Item_Inventory_Prefab) as GameObject;
                InventoryItemEvent Event = item.GetComponent<InventoryItemEvent>();
                int quality = _Reward.itemResourceList[i].item_data.quality;
                // Resource items of type 5 use the soul frame tables. Every other type uses the
                // inventory frames.
                if (_Reward.itemResourceList[i].item_data.type == 5) {
                    Event.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Edge[0]);
                    Event.Skin_Quality.spriteName = equipDefine.SoulQuality_Head_Edge[quality];
                    Event.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.SoulQuality_Head_Bottom[0]);
                    Event.Skin_QualityBG.spriteName = equipDefine.SoulQuality_Head_Bottom[quality];
                } else {
                    Event.Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                    Event.Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[quality];
                    Event.Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                    Event.Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[quality];
                }
                Event.EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(_Reward.itemResourceList[i].item_data.icon_atlas);
                Event.EqupItem.GetComponent<UISprite>().spriteName = _Reward.itemResourceList[i].item_data.icon_spriteName;
                // The stack count is shown on the icon.
                Event.SetEqupItemCount(_Reward.itemResourceList[i].count);
                item.AddComponent<UIOnPressEvent>().SetItem(item, _Reward.itemResourceList[i].item_data);
                item.transform.parent = Inventory_UIGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                Rewards.Add(item);

                if (item.GetComponent<UIPanel>() != null) {
                    Destroy(item.GetComponent<UIPanel>());
                }
            }
        }
        //Item
        if (_Reward.itemList.Count > 0) {
            // Plain items take quality, icon and popup data from item_data.itemRef and also show
            // their count.
            for (int i = 0; i < _Reward.itemList.Count; i++) {
                GameObject item = GameObject.Instantiate(Item_Inventory_Prefab) as GameObject;
                item.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                item.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[_Reward.itemList[i].item_data.itemRef.quality];
                item.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                item.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[_Reward.itemList[i].item_data.itemRef.quality];
                item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(_Reward.itemList[i].item_data.itemRef.icon_atlas);
                item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = _Reward.itemList[i].item_data.itemRef.icon_spriteName;
                item.AddComponent<UIOnPressEvent>().SetItem(item, _Reward.itemList[i].item_data.itemRef, UIOnPressPopPanel.DisplayPosition.TOP);
                item.GetComponent<InventoryItemEvent>().SetEqupItemCount(_Reward.itemList[i].count);

                item.transform.parent = Inventory_UIGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                Rewards.Add(item);
                if (item.GetComponent<UIPanel>() != null) {
                    Destroy(item.GetComponent<UIPanel>());
                }
            }
        }
        //装备
        if (_Reward.list_thisNormalEquip.Count > 0) {
            for (int i = 0; i < _Reward.list_thisNormalEquip.Count; i++) {
                GameObject item = GameObject.Instantiate(Item_Inventory_Prefab) as GameObject;
                item.GetComponent<InventoryItemEvent>().Skin_Quality.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Edge[0]);
                item.GetComponent<InventoryItemEvent>().Skin_Quality.spriteName = equipDefine.InventoryQuality_Head_Edge[_Reward.list_thisNormalEquip[i].quality];
                item.GetComponent<InventoryItemEvent>().Skin_QualityBG.atlas = lgAtlasMag.inst.GetThisAtlas(equipDefine.InventoryQuality_Head_Bottom[0]);
                item.GetComponent<InventoryItemEvent>().Skin_QualityBG.spriteName = equipDefine.InventoryQuality_Head_Bottom[_Reward.list_thisNormalEquip[i].quality];
                item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().atlas = lgAtlasMag.inst.GetThisAtlas(_Reward.list_thisNormalEquip[i].icon_atlas);
                item.GetComponent<InventoryItemEvent>().EqupItem.GetComponent<UISprite>().spriteName = _Reward.list_thisNormalEquip[i].icon_spriteName;

                // Normal equipment is the only type that shows its base star count.
                item.GetComponent<InventoryItemEvent>().SetStars(_Reward.list_thisNormalEquip[i].base_star);
                item.AddComponent<UIOnPressEvent>().SetItem(item, (itemData)_Reward.list_thisNormalEquip[i], UIOnPressPopPanel.DisplayPosition.TOP);
                item.transform.parent = Inventory_UIGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                Rewards.Add(item);
                if (item.GetComponent<UIPanel>() != null) {
                    Destroy(item.GetComponent<UIPanel>());
                }
            }
        }


        // Each icon was placed at local zero, so both grids are told to lay out their children
        // again on their next update.
        Currency_UIGrid.GetComponent<UIGrid>().repositionNow = true;
        Inventory_UIGrid.GetComponent<UIGrid>().repositionNow = true;
        _Reward = null;
    }

    //clear
    private void ClearRewarditem() {
        // Destroy with zero delay still takes effect at the end of the frame. Clearing the list
        // right away stops the stale references from being used.
        if (Rewards.Count > 0) {
            for (int i = 0; i < Rewards.Count; i++) {
                Destroy(Rewards[i], 0);
            }
        }
        Rewards.Clear();
    }
}
