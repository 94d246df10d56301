using UnityEngine;
namespace TapBounce{

}
