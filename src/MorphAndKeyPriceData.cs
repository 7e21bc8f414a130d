using UnityEngine;
using MiniJSON;
