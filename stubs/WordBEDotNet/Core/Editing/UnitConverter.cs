// Stands in for the native document engine: conversion between measure units.
namespace quarefen.wordbe
{
    public partial class UnitConverter
    {
        public enum Units
        {
            Inches,
            Centimeters,
            Millimeters,
            Points
        }
    }
}
