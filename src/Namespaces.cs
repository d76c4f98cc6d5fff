// Namespaces some scripts import (TrainPopup, VIPPopup, TweenManager, ReadyBattlePopup,
// RecruitPopup); nothing in them is used.
namespace telbevio { }
namespace Common { }
namespace Assets.Script.Serialize { }
