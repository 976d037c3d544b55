/*
 * Runs a scripted two-speaker dialog, one step per call to Next, which fetches a DialogData entry
 * by (dialogSort, it_Sort, it_Index) and uses it to drive the left and right speakers, face
 * sprites and the delayed next button. When a sequence runs out, Next picks the follow-up from
 * dialogSort and it_Sort: a quiz, a mission panel, a form post, or Finish. Quiz and mission
 * answers move on by changing it_Sort, resetting it_Index to 0 and calling Next again.
 * setMissionForm must be called before the State15 sequences end at sort 7 or 11 for anything to
 * be posted there.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class DialogControl : MonoBehaviour
{
    public void setSkip(bool bl_Skip)
    {
        // Shows or hides the skip control.
        go_Skip.SetActive(bl_Skip);
    }

    /// <summary>
    /// Quiz
    /// </summary>
    public void Quiz()
    {
        // Fills the right speech text with the question for it_QuizIdx and labels each quiz button
        // from the matching answer row. The row needs at least as many entries as tf_Quiz has
        // children.
        tf_Quiz.gameObject.SetActive(true);
        tx_SpeachRight.text = st_AsmodeusQuizList[it_QuizIdx];
        for (int i = 0; i < tf_Quiz.childCount; i++)
        {
            tf_Quiz.GetChild(i).GetChild(0).GetComponent<Text>().text = st_QuizAnswerList[it_QuizIdx][i];
        }
    }

    /// <summary>
    /// ButtonClick
    /// </summary>
    public void OnClickQuizAnswer(int it_AnswerIdx) {
        // Disables the clicked button so the same answer cannot be chosen twice.
        audioControl.PlayButtonClick();
        tf_Quiz.GetChild(it_AnswerIdx).GetComponent<Button>().interactable = false;
        if(it_AnswerIdx ==it_QuizAnswerList[it_QuizIdx])
        {
            // A correct answer posts "QuizAnswer" with an empty form and leaves the quiz panel
            // open; FinishQuiz is what hides it and ends the dialog.
            WWWHelper.Instance.post("QuizAnswer", null, true, new WWWForm());
        }
        else
        {
            // A wrong answer plays the next sequence from its start. For example, sort 0 ending
            // opens the quiz, a miss moves to sort 1, and Next reopens the quiz when sort 1 ends
            // because it_Sort is still below 2; a second miss reaches sort 2, which finishes.
            it_Sort++;
            it_Index = 0;
            tf_Quiz.gameObject.SetActive(false);
            Next();
   
        }
    }

    public void FinishQuiz()
    {
        tf_Quiz.gameObject.SetActive(false);
        Finish();
    }

    /// <summary>
    /// Mission
    /// </summary>
    public void Mission()
    {
        // Hides both speech bubbles and the next button while the choice is on screen.
        go_Next.SetActive(false);
        go_SpeachLeft.SetActive(false);
        go_SpeachRight.SetActive(false);
        DialogData dialogData = getDialogData(dialogSort, it_Sort, it_Index - 1);
        // da_Left and da_Right hold the last action other than Stay, so a speaker whose last
        // action was None or Disappear is treated as already gone and is not dismissed again.
        if (da_Left != DialogAction.None && da_Left != DialogAction.Disappear)
        {
            DisappearLeft();
        }
        if (da_Right != DialogAction.None && da_Right != DialogAction.Disappear)
        {
            DisappearRight();
        }
        tf_Mission.gameObject.SetActive(true);
        for (int i = 0; i < tf_Mission.childCount; i++)
        {
            // Labels each mission button from the answer row for it_MissionIdx, which Next sets to
            // 0 or 1 when the mission image is shown.
            tf_Mission.GetChild(i).GetChild(0).GetComponent<Text>().text = st_MissionAnswerList[it_MissionIdx][i];
        }
    }
    public void setMissionForm(string st_Url, WWWForm wwwForm)
    {
        // Stored until Next reaches the end of State15 sort 7 or 11, where a non-null URL is
        // posted with this form.
        this.st_Url = st_Url;
        this.wwwForm = wwwForm;
    }

    /// <summary>
    /// Click Mission Answer
    /// </summary>
    public void OnClickMissionAnswer(int it_AnswerIdx)
    {
        audioControl.PlayButtonClick();
        // Disables the chosen button so a wrong answer cannot be picked again on retry.
        tf_Mission.GetChild(it_AnswerIdx).GetComponent<Button>().interactable = false;
        if (it_AnswerIdx == it_MissionAnswerList[it_MissionIdx])
        {
            // A correct answer jumps three sorts past the mission's start: 4 + 3 = 7, or 8 + 3 =
            // 11. When those sequences end, the stored form is posted and the dialog finishes.
            it_Sort = it_InitialMissionSort + 3;
            it_Index = 0;
            im_Mission.gameObject.SetActive(false);
            tf_Mission.gameObject.SetActive(false);
            Next();
        }
        else
        {
            // A wrong answer plays the next sort. For example, 4 becomes 5, and the end of 5 shows
            // the mission again. A second miss reaches 6, whose end falls through to Finish.
            it_Sort++;
            it_Index = 0;
            tf_Mission.gameObject.SetActive(false);
            Next();

        }
    }
    /// <summary>
    /// ButtonClick
    /// </summary>
    public void OnClickNext()
    {
        // Plays the click sound, then advances exactly as Next does.
        audioControl.PlayButtonClick();
        Next();
    }

    /// <summary>
    /// Describe Next Dialog Content.
    /// </summary>
    public void Next()
    {
        // The next button stays hidden until the delay chosen further down has passed.
        go_Next.SetActive(false);
        // Resets the animator on the fourth child of each speech bubble before the new line plays.
        go_SpeachLeft.transform.GetChild(3).GetComponent<Animator>().SetTrigger("Initial");
        go_SpeachRight.transform.GetChild(3).GetComponent<Animator>().SetTrigger("Initial");
        DialogData dialogData = getDialogData(dialogSort, it_Sort, it_Index);
        // A null entry means the current sort has no more lines, so the code picks the follow-up
        // from dialogSort and it_Sort.
        if (dialogData == null)
        {
            // In State15, sorts 4 and 5 end in the first mission and sorts 8 and 9 end in the
            // second. Sorts 7 and 11 are the success endings that post the form.
            if (dialogSort == DialogSort.State15 && (it_Sort == 4 || it_Sort == 5))
                Mission();
            else if (dialogSort == DialogSort.State15 && it_Sort == 7)
            {
                if (st_Url != null)
                    WWWHelper.Instance.post(st_Url, null, true, wwwForm);
                // nextWork is cleared before Finish on these endings.
                nextWork = null;
                Finish();
            }
            else if (dialogSort == DialogSort.State15 && (it_Sort == 8 || it_Sort == 9))
                Mission();
            else if (dialogSort == DialogSort.State15 && it_Sort == 11)
            {
                if (st_Url != null)
                    WWWHelper.Instance.post(st_Url, null, true, wwwForm);
                nextWork = null;
                Finish();
            }
            else if (dialogSort == DialogSort.AsmodeusQuiz && it_Sort < 2)
                Quiz();
            else
            {
                // Any other end closes the quiz panel and the mission image, then finishes.
                tf_Quiz.gameObject.SetActive(false);
                im_Mission.gameObject.SetActive(false);
                Finish();
            }
        }
        else
        {
            if (dialogSort == DialogSort.State15 && it_Sort == 4 && it_Index == 12)
            {
                it_MissionIdx = 0;
                it_InitialMissionSort = 4;
                im_Mission.sprite = Resources.Load(st_MissionList[it_MissionIdx], typeof(Sprite)) as Sprite;
                im_Mission.gameObject.SetActive(true);
            }
            else if (dialogSort == DialogSort.State15 && it_Sort == 8 && it_Index == 6)
            {
                it_MissionIdx = 1;
                it_InitialMissionSort = 8;
                im_Mission.sprite = Resources.Load(st_MissionList[it_MissionIdx], typeof(Sprite)) as Sprite;
                im_Mission.gameObject.SetActive(true);
            }

            // A place change stores the new place name, fires the place-change animation and
            // dismisses any speaker still on screen; no speech is shown for this entry.
            if (dialogData.bl_PlaceChange)
            {
                this.st_PlaceName = dialogData.st_PlaceName;
                am_Speach.SetTrigger("PlaceChange");
                if (da_Left != DialogAction.None && da_Left != DialogAction.Disappear)
                    DisappearLeft();
                if (da_Right != DialogAction.None && da_Right != DialogAction.Disappear)
                    DisappearRight();
            }
            else
            {
                // Each "----" in the line is replaced with the user's name before it is shown.
                dialogData.st_Speach = dialogData.st_Speach.Replace("----", st_UserDevilkingName);
                if (dialogData.da_Left == DialogAction.Appear)
                {
                    setLeft(dialogData.ds_Left);
                    AppearLeft(dialogData.st_Speach);
                }
                else if (dialogData.da_Left == DialogAction.Disappear)
                {
                    DisappearLeft();
                }
                else if (dialogData.da_Left == DialogAction.Speach)
                {
                    SpeachLeft(dialogData.st_Speach);
                }
                else if (dialogData.da_Left == DialogAction.Change)
                {
                    StartCoroutine(ChangeLeft(dialogData));
                }
                else if (dialogData.da_Left == DialogAction.Stay)
                {
                    StayLeft(dialogData.st_Speach);
                }
                else if (dialogData.da_Left == DialogAction.Wait)
                {
                    WaitLeft();
                }
                else if (dialogData.da_Left == DialogAction.Select)
                {
                    SelectLeft(dialogData.st_Speach);
                }

                if (dialogData.da_Right == DialogAction.Appear)
                {
                    setRight(dialogData.ds_Right);
                    AppearRight(dialogData.st_Speach);

                }
                else if (dialogData.da_Right == DialogAction.Disappear)
                {
                    DisappearRight();
                }
                else if (dialogData.da_Right == DialogAction.Speach)
                {
                    SpeachRight(dialogData.st_Speach);
                }
                else if (dialogData.da_Right == DialogAction.Change)
                {
                    StartCoroutine(ChangeRight(dialogData));
                }
                else if (dialogData.da_Right == DialogAction.Stay)
                {
                    StayRight(dialogData.st_Speach);
                }
                else if (dialogData.da_Right == DialogAction.Wait)
                {
                    WaitRight();
                }
                else if (dialogData.da_Right == DialogAction.Select)
                {
                    SelectRight(dialogData.st_Speach);
                }

                // Stay leaves the stored action unchanged, so later checks such as those in
                // Mission still see the speaker's last real action.
                if (dialogData.da_Left != DialogAction.Stay)
                {
                    da_Left = dialogData.da_Left;
                }
                if (dialogData.da_Right != DialogAction.Stay)
                {
                    da_Right = dialogData.da_Right;
                }

                if (dialogData.da_Left != DialogAction.Change)
                {
                    // A face index of -1 loads a transparent sprite, and any other value loads
                    // Images/UIs/Face/<index>. Faces are not set here when a side is changing.
                    if (dialogData.it_LeftFace == -1)
                    {
                        im_LeftFace.sprite = Resources.Load("Images/UIs/Background/Transparent", typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        im_LeftFace.sprite = Resources.Load("Images/UIs/Face/" + dialogData.it_LeftFace, typeof(Sprite)) as Sprite;
                    }
                }
                if (dialogData.da_Right != DialogAction.Change)
                {
                    if (dialogData.it_RightFace == -1)
                    {
                        im_RightFace.sprite = Resources.Load("Images/UIs/Background/Transparent", typeof(Sprite)) as Sprite;
                    }
                    else
                    {
                        im_RightFace.sprite = Resources.Load("Images/UIs/Face/" + dialogData.it_RightFace, typeof(Sprite)) as Sprite;
                    }
                }

                // The choice sets the delay before the next button appears: Select keeps it
                // hidden, Change waits 1 second, Appear or Disappear on either side waits 0.5
                // seconds, and anything else waits 0.1 seconds.
                if (dialogData.da_Left == DialogAction.Select
                    || dialogData.da_Right == DialogAction.Select)
                {
                    go_Next.SetActive(false);
                }
                else if (dialogData.da_Left == DialogAction.Change
                    || dialogData.da_Right == DialogAction.Change)
                {
                    StartCoroutine(ButtonActive(1));
                }
                else if (dialogData.da_Left == DialogAction.Appear
                          || dialogData.da_Right == DialogAction.Appear
                          || dialogData.da_Left == DialogAction.Disappear
                          || dialogData.da_Right == DialogAction.Disappear)
                {
                    StartCoroutine(ButtonActive(0.5f));
                }
                else
                {
                    StartCoroutine(ButtonActive(0.1f));
                }
            }
            // The index advances only after a real entry is handled, so an end reached at index n
            // is handled at that same n.
            it_Index++;
        }
    }


    /// <summary>
    /// Maps a character kind to its sprite resource path and returns an empty string for kinds with
    /// no case here.
    /// </summary>
    public string getDialogChrPath(DialogChrSort dialogChrSort){
				switch (dialogChrSort)
				{
						case DialogChrSort.DevilkingNormal:
								// DevilkingNormal picks its art from the user's rank: -1 gives the
								// base sprite, 0 gives Devilking0, other values below 3 give
								// Devilking1, 3 gives Devilking2, and higher values give
								// Devilking3. For example, rank 2 returns Devilking1.
								if (it_UserDevilkingRank == -1) return "Images/UIs/Characters/Devilking";
								if (it_UserDevilkingRank == 0) return "Images/UIs/Characters/Devilking0";
								if (it_UserDevilkingRank < 3) return "Images/UIs/Characters/Devilking1";
								if (it_UserDevilkingRank == 3) return "Images/UIs/Characters/Devilking2";
								return "Images/UIs/Characters/Devilking3";
						case DialogChrSort.Devilking:
								return "Images/UIs/Characters/Devilking";
						case DialogChrSort.Devilking0:
								return "Images/UIs/Characters/Devilking0";
						case DialogChrSort.Devilking1:
								return "Images/UIs/Characters/Devilking1";
						case DialogChrSort.Devilking2:
								return "Images/UIs/Characters/Devilking2";
						case DialogChrSort.Devilking3:
								return "Images/UIs/Characters/Devilking3";
						case DialogChrSort.Devilking9:
								return "Images/UIs/Characters/Devilking9";
						case DialogChrSort.Dracula:
								return "Images/UIs/Characters/Dracula";
						case DialogChrSort.DraculaDevil:
								return "Images/UIs/Characters/Dracula4";
						case DialogChrSort.Zombie:
								return "Images/UIs/Characters/Zombie";
						case DialogChrSort.ZombieHuman:
								return "Images/UIs/Characters/Zombie1";
						case DialogChrSort.Butler:
								return "Images/UIs/Characters/Butler";
						case DialogChrSort.ButlerAngel:
								return "Images/UIs/Characters/Butler1";
						case DialogChrSort.ButlerDarkAngel:
								return "Images/UIs/Characters/Butler2";
						case DialogChrSort.Dragon:
								return "Images/UIs/Characters/Dragon";
						case DialogChrSort.Beelzebub:
								return "Images/UIs/Characters/Beelzebub";
						case DialogChrSort.Turtle:
								return "Images/UIs/Characters/Turtle";
						case DialogChrSort.Poseidon:
								return "Images/UIs/Characters/Poseidon";
						case DialogChrSort.Guardian:
								return "Images/UIs/Characters/Guardian";
						case DialogChrSort.Domperignon:
								return "Images/UIs/Characters/Domperignon";
						case DialogChrSort.DomperignonCat:
								return "Images/UIs/Characters/DomperignonCat";
						case DialogChrSort.HumanFriend:
								return "Images/UIs/Characters/HumanFriend";
						case DialogChrSort.HumanFriendCat:
								return "Images/UIs/Characters/HumanFriend1";
						case DialogChrSort.ComNew:
								return "Images/UIs/Characters/Boss1";
						case DialogChrSort.Asmodeus:
								return "Images/UIs/Characters/Asmodeus";
						case DialogChrSort.ExtraMan:
								return "Images/UIs/Characters/ExtraMan";
						case DialogChrSort.ExtraWoman:
								return "Images/UIs/Characters/ExtraWoman";
		
						case DialogChrSort.AnonymousAngel:
								return "Images/UIs/Characters/ExtraAngel";			
						default:
								return string.Empty;
		
				}
		}
}
