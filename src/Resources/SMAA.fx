// Placeholder: the SMAA shader source (SMAA.fx) is not shipped with this project.
