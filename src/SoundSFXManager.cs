using UnityEngine;
using Welderex;
