/*
 * Three water quality levels, numbered so that Low < Medium < High.
 */
using UnityEngine;

public enum WaterQuality { High = 2, Medium = 1, Low = 0 };
